/*
 * Tests pick-ups, the ship's life, enemy death and the boss's finish in the loaded level, driven
 * by Host.Run and Host.Frame. Level loads the level with optional PlayerStats edits and runs past
 * the grace period. Pickup builds chip prefabs, and Pick drops one on the ship and checks that it
 * was taken. Drop and Pool go through the PoolManager pools, whose active children count as what
 * is in play, and Texts reads the floating texts from the TextScore pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Pick-ups, the player's life and enemy death in level World1_1.</summary>
public class PickupLifeTests : SceneTest
{
    /// <summary>
    /// Both properties are looked up on each access rather than cached.
    /// </summary>
    static GameObject Ship => GameObject.FindGameObjectWithTag("Player");
    static Interface Hud => Object.FindObjectOfType<Interface>();

    /// <summary>The level with the ship past its 2 s grace period, so it can be hit and pick things up.</summary>
    static Scenes Level(Action<PlayerStats> stats = null)
    {
        // The callback edits the PlayerStats on x.Model1; a null stats argument leaves it
        // untouched because of ?.
        Scenes s = LoadLevel("Model1", x => stats?.Invoke(x.Model1.GetComponent<PlayerStats>()));
        Host.Run(2.1f);
        return s;
    }

    static GameObject Drop(GameObject prefab, Vector3 at)
    {
        // Takes a clone from the prefab's pool at the given spot instead of instantiating a new
        // one.
        return PoolManager.instance.ReuseObject(prefab, at, Quaternion.identity).gameObject;
    }

    /// <summary>
    /// A pick-up prefab: a root that its chip (on a child with a box) hides; given several chips,
    /// an UpgradeWeapon on the root cycles them.
    /// </summary>
    static GameObject Pickup(Scenes s, params Type[] chips)
    {
        // A single chip names the prefab after its type; several chips share the name "PowerUp".
        GameObject root = Host.Prefab(chips.Length == 1 ? chips[0].Name : "PowerUp");
        GameObject[] types = chips.Select(t =>
        {
            GameObject child = Scenes.Child(root, t.Name);
            Scenes.Box(child, 0.8f, 0.8f, 0.8f);
            // Every chip type used here must have a public TextScore field; it is set by
            // reflection to the level's floating-text prefab.
            t.GetField("TextScore").SetValue(child.AddComponent(t), s.TextScore);
            // With several chips, all start hidden and UpgradeWeapon, switching every 1 s, decides
            // which one shows.
            child.SetActive(chips.Length == 1);
            return child;
        }).ToArray();
        if (chips.Length > 1)
        {
            Scenes.Add<UpgradeWeapon>(root, u => { u.powerUpsType = types; u.timeChange = 1; });
        }
        return root;
    }

    static GameObject Place(GameObject prefab, Vector3 at)
    {
        // Unlike Drop, Place makes a plain instance outside any pool.
        return Object.Instantiate(prefab, at, Quaternion.identity);
    }

    /// <summary>A pick-up dropped on the ship, after the physics step has brought them together.</summary>
    static GameObject Pick(Scenes s, Type chip)
    {
        GameObject pickup = Place(Pickup(s, chip), Ship.transform.position);
        // 0.05 s is enough for the physics step to bring the pick-up and the ship into contact;
        // the pick-up must then be switched off.
        Host.Run(0.05f);
        Assert.False(pickup.activeSelf);
        return pickup;
    }

    /// <summary>The floating texts showing now.</summary>
    static string[] Texts()
    {
        // Reads the Text component under each active clone in the TextScore pool.
        return Pool("TextScore").Select(t => t.GetComponentInChildren<Text>().text).ToArray();
    }

    static Color Html(string hex)
    {
        // Expects "#RRGGBBAA" strings; the parse result is not checked.
        ColorUtility.TryParseHtmlString(hex, out Color c);
        return c;
    }

    [Fact]
    public void CoinsAndBillsFillTheHudTheMagnetDrawsCoinsInAndAPowerUpCyclesToItsRocketUpgrade()
    {
        Scenes s = Level();
        Vector3 at = Ship.transform.position;
        GameObject coin = Drop(s.Coin, at), bill = Drop(s.Bill, at);
        Host.Run(0.05f);
        Assert.False(coin.activeSelf || bill.activeSelf);
        Assert.Equal("51", Hud.coinsText.text);
        Assert.Equal(1, Sound("SoundCoin").playCount);
        Assert.Equal(1, Sound("SoundBill").playCount);

        // Magnet level 1 reaches 2 units: a coin 3 units ahead waits until ChipMagnet widens it.
        coin = Drop(s.Coin, at + new Vector3(0, 0, 3));
        Host.Run(0.5f);
        // The coin's z stays unchanged, so the level-1 magnet has not pulled it in.
        Assert.Equal(at.z + 3, coin.transform.position.z);
        Pick(s, typeof(ChipMagnet));
        Assert.Equal(new[] { "Magnet+" }, Texts());
        Assert.Equal(1, Sound("SoundChip").playCount);
        Host.Run(0.5f);
        Assert.False(coin.activeSelf);
        Assert.Equal("52", Hud.coinsText.text);
        // By 1.1 s after the chip, its "Magnet+" text has gone.
        Host.Run(0.6f);
        Assert.Empty(Texts());

        // One type shows at a time, the other one each second.
        GameObject power = Place(Pickup(s, typeof(UpgradeRocket), typeof(UpgradeDron)), new Vector3(4, 0, 6));
        GameObject[] types = power.GetComponent<UpgradeWeapon>().powerUpsType;
        var rocketShown = new List<bool>();
        // The starting chip is unknown, so the test only checks that exactly one chip shows and
        // that it alternates at each 1 s step.
        Host.Run(0.5f);
        for (int i = 0; i < 3; i++)
        {
            Assert.Single(types, t => t.activeSelf);
            rocketShown.Add(types[0].activeSelf);
            Host.Run(1);
        }
        Assert.Equal(new[] { rocketShown[0], !rocketShown[0], rocketShown[0] }, rocketShown);
        // Waits one more switch if needed, so the ship takes the rocket upgrade.
        if (!types[0].activeSelf)
        {
            Host.Run(1);
        }
        power.transform.position = Ship.transform.position;
        Host.Run(0.05f);
        Assert.False(power.activeSelf);
        Assert.All(types, t => Assert.False(t.activeSelf));
        Assert.Equal(1, Ship.GetComponent<Weapons>().rocketLvl);
        Assert.Equal(new[] { "Rocket+" }, Texts());
        Assert.Equal(1, Sound("SoundPowerUp").playCount);
        // The restarted launcher fires its first volley after level 1's 3 s interval.
        Host.Run(3.1f);
        Assert.Equal(1, Sound("SoundRocket").playCount);
    }

    [Fact]
    public void UpgradesBelowFiveShowAPlusAndAtFiveTheOverdriveOnTheHud()
    {
        // Rocket starts at 4 and drone at 3: two drone pick-ups go 3→4 and 4→5, and one rocket
        // pick-up goes 4→5.
        Scenes s = Level(p => { p.rocketLvl = 4; p.dronLvl = 3; });
        Weapons weapons = Ship.GetComponent<Weapons>();

        Pick(s, typeof(UpgradeDron));
        Assert.Equal(4, weapons.dronLvl);
        Assert.Equal(new[] { "Dron+" }, Texts());
        Pick(s, typeof(UpgradeDron));
        Pick(s, typeof(UpgradeRocket));
        Assert.Equal((5, 5), (weapons.dronLvl, weapons.rocketLvl));
        // Earlier texts are still showing, so all three appear; ordinal ordering makes the
        // comparison independent of pool order.
        Assert.Equal(new[] { "Dron Overdrive", "Dron+", "Rocket Overdrive" }, Texts().OrderBy(t => t, StringComparer.Ordinal));
        Assert.True(Ship.transform.Find("BarrierDron").gameObject.activeSelf);
        Assert.Equal("Dron Overdrive 7\nRocket Overdrive 14", Hud.overdriveText.text);
    }

    [Fact]
    public void HitsTakeLifeAndPipsShieldAndHealHelpAndLifeZeroEndsTheGame()
    {
        Scenes s = Level(p => p.blasterLvl = 0);
        PlayerLive live = Ship.GetComponent<PlayerLive>();
        Transform bar = Object.FindObjectOfType<HealthBar>().transform;
        Image[] pips = Enumerable.Range(0, 6).Select(i => bar.GetChild(i).GetChild(0).GetComponent<Image>()).ToArray();
        Color green = Html("#39FF0DFF"), grey = Html("#747474FF");
        // Six pips exist, and the sixth is hidden for a five-point life.
        Assert.Equal(new[] { true, true, true, true, true, false }, Enumerable.Range(0, 6).Select(i => bar.GetChild(i).gameObject.activeSelf));

        Pick(s, typeof(ChipShield));
        Assert.Equal(new[] { "Shield" }, Texts());
        GameObject shield = Ship.transform.Find("SpaceShip/Shield").gameObject;
        Assert.True(shield.activeSelf);

        // An enemy resting on the ship hits again each time the 1 s invulnerability window ends.
        GameObject enemy = Drop(s.Enemy, Ship.transform.position);
        Host.Run(0.05f);
        // The shield takes the first hit: life stays at 5 and the shield switches off.
        Assert.Equal(5, live.live);
        Assert.False(shield.activeSelf);
        Assert.Equal(1, Sound("SoundHurtShield").playCount);
        Host.Run(0.9f);
        Assert.Equal(5, live.live);
        // By 1.15 s the 1 s window has passed and the next hit takes life from 5 to 4, turning the
        // fifth pip grey.
        Host.Run(0.2f);
        Assert.Equal(4, live.live);
        Assert.Equal(1, Sound("SoundHurt").playCount);
        Assert.Equal(new[] { green, green, green, green, grey }, pips.Take(5).Select(p => p.color));

        enemy.SetActive(false);
        // The enemy is removed and the test waits past the window before healing from 4 to 5.
        Host.Run(1.1f);
        Pick(s, typeof(ChipHeal));
        Assert.Equal(5, live.live);
        Assert.Equal(green, pips[4].color);
        Assert.Contains("+1 Heal", Texts());
        // At full life a heal is shown but adds nothing.
        Pick(s, typeof(ChipHeal));
        Assert.Equal(5, live.live);

        Material hull = Ship.transform.Find("SpaceShip/Hull").GetComponent<MeshRenderer>().material;
        Vector3 at = Ship.transform.position;
        enemy = Drop(s.Enemy, at);
        // With one hit per roughly 1 s window, the five points are gone well within 4.5 s.
        Host.Run(4.5f);
        Assert.Equal(0, live.live);
        Assert.All(pips.Take(5), p => Assert.Equal(grey, p.color));
        Assert.False(live.gameObject.activeSelf);
        Assert.True(GameObject.Find("Canvas").transform.Find("GameOver").gameObject.activeSelf);
        ExplosionShip explosion = Object.FindObjectOfType<ExplosionShip>();
        Assert.Equal(at, explosion.transform.position);
        Assert.Same(hull, explosion.particle.material);
        // The hull's flash is reset to 0 when the ship dies.
        Assert.Equal(0, hull.GetFloat("_TintRange"));
    }

    [Fact]
    public void AShotEnemyFlashesThenExplodesDropsItsPowerUpAndCoinAndScores()
    {
        Scenes s = Level();
        GameObject chip = Pickup(s, typeof(ChipHeal));
        // A pool of one heal chip is created so the enemy's drop is taken from it.
        PoolManager.instance.CreatePool(chip, 1);
        s.Wave1.Spawn(0);
        Host.Run(0.05f);
        // Picks the spawned enemy standing at x 0, the one in front of the ship.
        EnemyLive enemy = Pool("Enemy1").Single(t => t.position.x == 0).GetComponent<EnemyLive>();
        enemy.dropEnemyPowerUp = chip;
        Vector3 at = enemy.transform.position;

        // The ship's blaster does the damage; each hit flashes the enemy for 0.05 s.
        RunUntil(() => enemy.live < 3);
        Assert.Equal(1, enemy.mat.GetFloat("_TintRange"));
        Assert.Equal(1, Sound("SoundHurt").playCount);
        Host.Run(0.1f);
        Assert.Equal(0, enemy.mat.GetFloat("_TintRange"));
        // A hit that does not kill scores nothing.
        Assert.Equal("0", Hud.scoreText.text);

        RunUntil(() => !enemy.gameObject.activeSelf);
        ExplosionShip explosion = Object.FindObjectOfType<ExplosionShip>();
        Assert.Equal(at, explosion.transform.position);
        Assert.Same(enemy.mat, explosion.particle.material);
        // The coin and the heal chip both appear at the spot where the enemy died.
        Assert.Equal(at, Pool("Coin").Single().position);
        Assert.Equal(at, Pool("ChipHeal").Single().position);
        Assert.Equal("100", Hud.scoreText.text);
        Assert.Equal(new[] { "+100" }, Texts());
    }

    [Fact]
    public void KillingTheBossAddsItsCoinsAndFinishesTheLevelWithTheCoinsSaved()
    {
        Scenes s = Level();
        s.WaveBoss.Spawn(0);
        GameObject finish = GameObject.Find("Canvas").transform.Find("Finish").gameObject;
        RunUntil(() => finish.activeSelf);

        Assert.Empty(Pool("Boss1"));
        Assert.Equal("1000", Hud.scoreText.text);
        Assert.Equal("100", Hud.coinsText.text);
        Transform coinsText = Pool("TextScore").Single(t => t.GetComponentInChildren<Text>().text == "+100");
        // The "+100" coin text appears 3 units ahead of the ship.
        Assert.Equal(Ship.transform.position + new Vector3(0, 0, 3), coinsText.position);
        Assert.Contains("+1000", Texts());

        // Clearing the in-memory coins before LoadGame proves that the 100 coins came from the
        // saved game.
        DataGame.instance.CoinsPlayer = 0;
        DataGame.instance.LoadGame();
        Assert.Equal(100f, DataGame.instance.CoinsPlayer);
    }

    [Fact]
    public void ABossKilledByAVolleyLandingInOneStepDiesScoresAndSavesItsCoinsOnce()
    {
        // Blaster level 6 and a boss with live 1, so that several shots can reach the boss in the
        // same step.
        Scenes s = LoadLevel("Model1", x => { x.Model1.GetComponent<PlayerStats>().blasterLvl = 6; x.Boss.GetComponent<EnemyLive>().live = 1; });
        Host.Run(2.1f);
        // Starting from 250, a save of 350 means the boss's 100 coins were added exactly once.
        DataGame.instance.CoinsPlayer = 250;
        s.WaveBoss.Spawn(0);
        GameObject finish = GameObject.Find("Canvas").transform.Find("Finish").gameObject;
        RunUntil(() => finish.activeSelf);
        // The extra 0.5 s gives any repeated death handling time to show up in the checks that
        // follow.
        Host.Run(0.5f);

        Assert.Equal("1000", Hud.scoreText.text);
        Assert.Equal("100", Hud.coinsText.text);
        // Exactly one "+100" and one "+1000" text must be showing.
        Assert.Equal(new[] { "+100", "+1000" }, Texts().OrderBy(t => t.Length));
        DataGame.instance.CoinsPlayer = 0;
        DataGame.instance.LoadGame();
        Assert.Equal(350f, DataGame.instance.CoinsPlayer);
    }

    static Transform[] Pool(string prefab)
    {
        // Only active clones count; inactive ones are waiting in the pool.
        return GameObject.Find("/PoolManager/" + prefab + " pool").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
    }

    static void RunUntil(Func<bool> done)
    {
        // Stops after 900 frames, so a condition that never comes true fails the assertion instead
        // of looping forever.
        for (int i = 0; i < 900 && !done(); i++)
        {
            Host.Frame();
        }
        Assert.True(done());
    }
}
