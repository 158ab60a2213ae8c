using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using Digicrafts.IAP.Pro;
using Google;
using Google.Impl;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class CloudShopTests : SceneTest
{
    /// <summary>
    /// Set by BuildMenu on each build of the menu scene, so they point at the components of the
    /// latest load and stay null until OpenMenu runs.
    /// </summary>
    GPGManager gpg;
    GPG_CloudSaveSystem cloud;

    public CloudShopTests()
    {
        // The games service keeps whoever signed in for the whole run, as a device does.
        if (Social.Active is PlayGamesPlatform)
        {
            PlayGamesPlatform.Instance.SignOut();
        }
    }

    /// <summary>
    /// The local save files live in the gamesave subfolder of the persistent data folder, which
    /// Host.DataPath backs with a temp folder.
    /// </summary>
    static string Local(string file) { return Application.persistentDataPath + "/gamesave/" + file; }

    // The saved games the game names, in the folder that stands for the cloud.
    static string Cloud(string name) { return Application.persistentDataPath + "/cloud/" + name; }

    /// <summary>
    /// Balance of the inventory's coin currency; the tests read it after spending, or after a cloud
    /// load, to see which value won.
    /// </summary>
    static int Coins() { return IAPInventoryManager.GetCurrency("coin").Balance; }

    /// <summary>
    /// Registers the menu scene (progress, the IAP inventory's starter, the Google buttons and the
    /// cloud panels) and loads it; a second call loads it again.
    /// </summary>
    void OpenMenu()
    {
        // An empty build list means this test has not registered the scene yet. The IAP prefab is
        // made only then, so later reloads hand the same asset to InstanceIapManager.
        if (SceneManager.sceneCountInBuildSettings == 0)
        {
            GameObject iapPrefab = Host.Prefab("IAPManagerPro");
            iapPrefab.AddComponent<IAPInventoryManager>();
            Host.AddScene("Scenes/Menu", () => BuildMenu(iapPrefab));
        }
        // LoadScene only marks index 0 as pending and the scene is built at the end of the first
        // frame; the second frame gives the new objects a full frame to run before the test
        // inspects them.
        SceneManager.LoadScene(0);
        Host.Frame();
        Host.Frame();
    }

    /// <summary>
    /// Runs inside the scene load while Engine.loading is set, so the objects made here are woken
    /// together after it returns, not one by one.
    /// </summary>
    void BuildMenu(GameObject iapPrefab)
    {
        var ships = new GameObject("SpaceShipData");
        // Model1 is the ship the first test expects PlayerShips to hold as true after the files
        // come back from the cloud.
        new GameObject("Model1").transform.SetParent(ships.transform, false);
        var worlds = new GameObject("WorldsData");
        new GameObject("World1").transform.SetParent(worlds.transform, false);
        var data = new GameObject("DataGame").AddComponent<DataGame>();
        data.SpaceShipData = ships;
        data.WorldsData = worlds;
        new GameObject("InstanceIapManager").AddComponent<InstanceIapManager>().iapManagerPro = iapPrefab;
        gpg = new GameObject("GPGManager").AddComponent<GPGManager>();
        gpg.textButtonConect = new GameObject("LoginText").AddComponent<Text>();
        gpg.textButtonConect.text = "SIGN IN WITH GOOGLE";
        gpg.ButtonsAndroid = new[] { Make("SaveButton"), Make("LoadButton") };
        cloud = new GameObject("CloudSave").AddComponent<GPG_CloudSaveSystem>();
        cloud.saveComplete = Make("SaveComplete");
        cloud.loadComplete = Make("LoadComplete");
        cloud.loadNotFound = Make("LoadNotFound");
    }

    [Fact]
    public void SignsInSavesBothFilesToTheCloudAndLoadsThemBack()
    {
        OpenMenu();
        Assert.All(gpg.ButtonsAndroid, b => Assert.True(b.activeSelf));
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);

        // Login toggles: the first call signs in and the second signs out, and the button text
        // follows each change.
        gpg.Login();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("SIGN OUT WITH GOOGLE", gpg.textButtonConect.text);
        gpg.Login();
        Assert.False(Social.localUser.authenticated);
        Assert.Equal("SIGN IN WITH GOOGLE", gpg.textButtonConect.text);

        // The two local files are given different values, 40 coins in the save data and 120 in the
        // inventory, so the cloud copy can be told apart from later play.
        DataGame.instance.CoinsPlayer = 40;
        DataGame.instance.SaveGame();
        IAPInventoryManager.GetCurrency("coin").SetBalanceForTests(120);
        gpg.ButtonSave(); // signed out: signs in first, then saves
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("SIGN OUT WITH GOOGLE", gpg.textButtonConect.text);
        Assert.True(cloud.saveComplete.activeSelf);
        Assert.False(cloud.loadComplete.activeSelf);

        // The player plays on: both local files change.
        DataGame.instance.CoinsPlayer = 999;
        DataGame.instance.SaveGame();
        IAPInventoryManager.GetCurrency("coin").SetBalanceForTests(5);

        // Loading is expected to bring back the cloud files and then tear down the scene. After
        // one frame, Unity-style == null holds for the destroyed DataGame, and no inventory
        // remains.
        gpg.ButtonLoad();
        Assert.True(cloud.loadComplete.activeSelf);
        Host.Frame();
        Assert.True(DataGame.instance == null);
        Assert.Null(Object.FindObjectOfType<IAPInventoryManager>());

        // The scene's next load makes a DataGame and an inventory that read the files brought back.
        OpenMenu();
        // 40 and 120 are the values saved to the cloud, not the 999 and 5 written after it, so
        // both files were restored.
        Assert.Equal(40, DataGame.instance.CoinsPlayer);
        Assert.True(DataGame.instance.PlayerShips["Model1"]);
        Assert.Equal(120, Coins());

        // The picker offers the player's saves; the player picks the first one.
        string log = Captured(() => cloud.showUI());
        Assert.Contains("gamesave_starwings picked in \"" + Social.localUser.userName + "'s saves\"", log);
    }

    [Fact]
    public void ACloudLoadWithNothingSavedOrAForeignTypeLeavesTheLocalFiles()
    {
        OpenMenu();
        IAPInventoryManager.GetCurrency("coin").SetBalanceForTests(120);
        // Snapshots of both local files, compared at the end to show that no failed load changed
        // them.
        byte[] save = File.ReadAllBytes(Local("gamesave.save"));
        byte[] iap = File.ReadAllBytes(Local("data.dat"));

        // Nothing saved yet: both saved games open empty and nothing is merged.
        gpg.ButtonLoad();
        Host.Frame();
        Assert.False(cloud.loadComplete.activeSelf);
        Assert.True(DataGame.instance);
        Assert.NotNull(GameObject.Find("IAPManagerPro"));

        // An ArrayList holding a double is a type the save reader does not expect, so reading it
        // as a save must throw SerializationException.
        byte[] foreign = SerializeClass.SerializeToByteArray(new ArrayList { 1.5 });
        File.WriteAllBytes(Cloud("gamesave_starwings"), foreign);
        Assert.Throws<SerializationException>(() => gpg.ButtonLoad());

        // An empty main save with a foreign second file checks that the second file is read and
        // rejected too.
        File.WriteAllBytes(Cloud("gamesave_starwings"), new byte[0]);
        File.WriteAllBytes(Cloud("gamesave_starwings1"), foreign);
        Assert.Throws<SerializationException>(() => gpg.ButtonLoad());

        Assert.Equal(save, File.ReadAllBytes(Local("gamesave.save")));
        Assert.Equal(iap, File.ReadAllBytes(Local("data.dat")));
        Assert.False(cloud.loadComplete.activeSelf);
    }

    [Fact]
    public void ANewPlayerSavesBothFilesToTheCloud()
    {
        OpenMenu();
        gpg.Login();
        gpg.ButtonSave();
        Assert.True(cloud.saveComplete.activeSelf);
        Assert.NotEmpty(File.ReadAllBytes(Cloud("gamesave_starwings")));
        Assert.NotEmpty(File.ReadAllBytes(Cloud("gamesave_starwings1")));
    }

    [Fact]
    public void SavingAfterACloudLoadWithTheLocalSaveGoneKeepsTheCloudProgress()
    {
        OpenMenu();
        DataGame.instance.CoinsPlayer = 40;
        DataGame.instance.SaveGame();
        gpg.ButtonSave();
        gpg.ButtonLoad();
        // With the local save gone after a cloud load, the next upload must still carry the 40
        // coins rather than empty progress.
        File.Delete(Local("gamesave.save"));
        gpg.ButtonSave();
        Assert.Equal(40, SerializeClass.DeserializeSaveData(File.ReadAllBytes(Cloud("gamesave_starwings"))).CoinsPlayer);
    }

    [Fact]
    public void ThePickerClosedOrSignedOutIsNotOpenedAgain()
    {
        OpenMenu();
        // Nothing is asserted; the test passes if neither call throws.
        cloud.showUI(); // signed out
        gpg.Login();
        cloud.showUI(); // nothing saved: the player closes it
    }

    [Fact]
    public void InstanceIapManagerCreatesTheInventoryAndTheShopSpendsCoins()
    {
        OpenMenu();
        // InstanceIapManager is expected to be gone after creating the IAPManagerPro object with
        // its inventory from the prefab.
        Assert.Null(Object.FindObjectOfType<InstanceIapManager>());
        Assert.NotNull(GameObject.Find("IAPManagerPro").GetComponent<IAPInventoryManager>());

        IAPInventoryManager.GetCurrency("coin").SetBalanceForTests(100);
        var shop = new GameObject("Shop").AddComponent<CoinsShop>();
        shop.Consume(30);
        Assert.Equal(70, Coins());
        shop.Consume(80); // more than the balance: refused
        Assert.Equal(70, Coins());
        shop.Consume(70);
        Assert.Equal(0, Coins());
    }

    [Fact]
    public void NativeFutureReadsTheFinishedSignIn()
    {
        var user = new GoogleSignInUser
        {
            DisplayName = "Zoë Núñez",
            Email = "zoe@example.com",
            FamilyName = "Núñez",
            GivenName = "Zoë",
            IdToken = "id-token-1",
            AuthCode = "auth-code-1",
            ImageUrl = new Uri("https://example.com/zoe.png"),
            UserId = "10442"
        };
        IntPtr handle = GoogleSignInImpl.GoogleSignIn_CompleteSignIn((int)GoogleSignInStatusCode.Success, user);
        var future = new NativeFuture(handle);
        Assert.False(future.Pending);
        Assert.Equal(GoogleSignInStatusCode.Success, future.Status);
        GoogleSignInUser got = future.Result;
        Assert.Equal(user.DisplayName, got.DisplayName);
        Assert.Equal(user.Email, got.Email);
        Assert.Equal(user.FamilyName, got.FamilyName);
        Assert.Equal(user.GivenName, got.GivenName);
        Assert.Equal(user.IdToken, got.IdToken);
        Assert.Equal(user.AuthCode, got.AuthCode);
        Assert.Equal(user.ImageUrl, got.ImageUrl);
        Assert.Equal(user.UserId, got.UserId);

        future.Dispose(); // frees the library's future: the handle is gone
        // Wrapping the released handle again must throw InvalidOperationException on first use.
        Assert.Throws<InvalidOperationException>(() => new NativeFuture(handle).Pending);

        // A canceled sign-in carries a null user, so Result is expected to be null.
        var canceled = new NativeFuture(
            GoogleSignInImpl.GoogleSignIn_CompleteSignIn((int)GoogleSignInStatusCode.Canceled, null));
        Assert.Equal(GoogleSignInStatusCode.Canceled, canceled.Status);
        Assert.Null(canceled.Result);
        canceled.Dispose();
    }

    [Fact]
    public void SignInHelperObjectIsOneObjectKeptAcrossScenes()
    {
        // An empty scene is registered so that LoadScene(0) has something to load.
        Host.AddScene("Scenes/Menu", () => { });
        SignInHelperObject helper = SignInHelperObject.Instance;
        Assert.Equal("GoogleSignInHelperObject", helper.gameObject.name);
        Assert.Same(helper, SignInHelperObject.Instance);

        SceneManager.LoadScene(0);
        Host.Frame();
        // The helper is expected to survive the load, as a root kept across scenes does, and
        // Instance must still return the same object.
        Assert.True(helper);
        Assert.Same(helper, SignInHelperObject.Instance);
    }
}
