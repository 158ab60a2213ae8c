/*
 * Exercises the small visual effect scripts frame by frame on the test host: the post-processing
 * MaterialFactory cache, the wheel controller's motion-vector amount, BetterLightScript fading,
 * scrolling water, orbiting, the FPS label, and how far each beam variant stretches its sparkles.
 * RendererOn and Sparkles build the objects these scripts expect, with fields filled before the
 * objects are activated. Several expected values are worked out from elapsed time, so they are
 * read only after the runs that produce them.
 */
using System;
using MelneNix;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class EffectsTests : SceneTest
{
    /// <summary>
    /// The material is made from a null shader so that scripts reading or writing renderer.material
    /// have an instance to work on.
    /// </summary>
    static MeshRenderer RendererOn(GameObject go)
    {
        var r = go.AddComponent<MeshRenderer>();
        r.sharedMaterial = new Material((Shader)null);
        return r;
    }

    /// <summary>A beam effect with its sparkles child; fill sets the beam's fields before it wakes.</summary>
    static ParticleSystem Sparkles<TBeam, TControl>(Transform parent, Action<TBeam> fill)
        where TBeam : MonoBehaviour where TControl : MonoBehaviour
    {
        var go = Make(typeof(TBeam).Name, parent);
        var beam = go.AddComponent<TBeam>();
        // Each TBeam type must have public fields named beam, beamStart and beamEnd; each gets its
        // own object, and only beam gets a LineRenderer.
        foreach (string part in new[] { "beam", "beamStart", "beamEnd" })
        {
            var piece = Make(typeof(TBeam).Name + part);
            if (part == "beam")
            {
                piece.AddComponent<LineRenderer>();
            }
            typeof(TBeam).GetField(part).SetValue(beam, piece);
        }
        fill(beam);
        // The sparkles child is activated before its parent, so both components wake together once
        // the beam object goes active.
        var control = Make("sparkles", go.transform);
        control.AddComponent<TControl>();
        var sparkles = control.AddComponent<ParticleSystem>();
        control.SetActive(true);
        go.SetActive(true);
        return sparkles;
    }

    [Fact]
    public void MaterialFactoryKeepsOneMaterialPerShaderUntilDisposed()
    {
        Host.AddShader("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();

        // The material is named "PostFX - " plus the last part of the shader path, so "Hidden/Post
        // FX/Bloom" gives "PostFX - Bloom".
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Equal("Hidden/Post FX/Bloom", bloom.shader.name);
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));

        // After Dispose the cached material is destroyed, so it tests false as a Unity object, and
        // the next Get for the same shader builds a new one.
        factory.Dispose();
        Assert.False(bloom);
        Material fresh = factory.Get("Hidden/Post FX/Bloom");
        Assert.True(fresh);
        Assert.NotSame(bloom, fresh);
    }

    [Fact]
    public void MaterialFactoryRefusesAnUnknownShaderWithoutCachingTheRefusal()
    {
        var factory = new MaterialFactory();
        // Until the shader exists, Get throws with the shader name in the message; once the shader
        // is added, the same factory succeeds, so the failure was not remembered.
        var error = Assert.Throws<ArgumentException>(() => factory.Get("Uber"));
        Assert.Contains("Uber", error.Message);

        Host.AddShader("Uber");
        Assert.Equal("PostFX - Uber", factory.Get("Uber").name);
    }

    [Fact]
    public void WheelSpinsWithTheArrowsAndClampsItsMotionAmount()
    {
        var wheel = Make("Wheel");
        var body = wheel.AddComponent<Rigidbody>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 50;
        controller.motionVectorRenderer = RendererOn(wheel);
        wheel.SetActive(true);
        Material material = controller.motionVectorRenderer.material;

        Host.Run(0.5f);
        // With no arrow held the wheel does not spin, so the motion amount stays 0.
        Assert.Equal(0f, material.GetFloat("_MotionAmount"));

        Host.Keys.Add(KeyCode.UpArrow);
        Host.Run(0.2f);
        // The amount is -angularVelocity.x / 100, so Up, which spins the wheel to negative x,
        // gives a positive value; after 0.2 s at acceleration 50 it lies between 0.05 and 0.2,
        // that is 5 to 20 rad/s.
        float partial = material.GetFloat("_MotionAmount");
        Assert.InRange(partial, 0.05f, 0.2f);
        Assert.InRange(partial, -body.angularVelocity.x / 100f - 0.001f, -body.angularVelocity.x / 100f + 0.001f);
        Assert.NotEqual(Quaternion.identity, wheel.transform.rotation);

        // Past 25 rad/s (above the default 7 rad/s cap the controller lifts) it is clamped.
        Host.Run(1f);
        // Beyond 25 rad/s the amount stops growing and stays at 0.25.
        Assert.True(body.angularVelocity.x < -25f);
        Assert.Equal(0.25f, material.GetFloat("_MotionAmount"));

        // Up wins when both are held.
        float spin = body.angularVelocity.x;
        Host.Keys.Add(KeyCode.DownArrow);
        Host.Run(0.2f);
        // With both arrows held, spin still falls by more than 5 rad/s in 0.2 s, so Down is
        // ignored while Up is down.
        Assert.True(body.angularVelocity.x < spin - 5f);

        // Down alone reverses the wheel past +25 rad/s, and the amount clamps at -0.25 on that
        // side.
        Host.Keys.Remove(KeyCode.UpArrow);
        Host.Run(3f);
        Assert.True(body.angularVelocity.x > 25f);
        Assert.Equal(-0.25f, material.GetFloat("_MotionAmount"));
    }

    [Fact]
    public void LightDimsOverItsLifeAndThenDestroysItsObject()
    {
        var flash = Make("Flash");
        var light = flash.AddComponent<Light>();
        light.intensity = 2f;
        flash.AddComponent<BetterLightScript>().life = 0.5f;
        flash.SetActive(true);

        // Intensity falls linearly from its start value over life, so at 0.25 s of a 0.5 s life
        // the 2 has dropped to about 1.
        Host.Run(0.25f);
        Assert.InRange(light.intensity, 0.95f, 1.05f);
        Assert.True(flash);

        // Once life has passed, killAfterLife, which is on by default, destroys the whole object.
        Host.Run(0.3f);
        Assert.False(flash);
    }

    [Fact]
    public void LightKeptAfterLifeStaysAndAMissingLightIsReported()
    {
        var kept = Make("Kept");
        var light = kept.AddComponent<Light>();
        var script = kept.AddComponent<BetterLightScript>();
        // With killAfterLife off, the object outlives its life while its light has faded to zero
        // or below.
        script.life = 0.2f;
        script.killAfterLife = false;
        kept.SetActive(true);

        var dark = Make("Dark");
        dark.AddComponent<BetterLightScript>();
        // A BetterLightScript with no Light beside it logs a message naming its object and keeps
        // running without throwing.
        string console = Captured(() =>
        {
            dark.SetActive(true);
            Host.Run(0.5f);
        });

        Assert.True(kept);
        Assert.True(light.intensity <= 0f);
        Assert.True(dark);
        Assert.Contains("No light object found on Dark", console);
        Assert.DoesNotContain("Exception", console);
    }

    [Fact]
    public void SmallEffectsScrollOrbitCountAndFollowTheirBeams()
    {
        var water = Make("Water");
        var waterRenderer = RendererOn(water);
        water.AddComponent<OffsetWater>();
        water.SetActive(true);

        var centre = new GameObject("Planet");
        centre.transform.position = new Vector3(5, 0, 5);
        var moon = Make("Moon");
        moon.transform.position = new Vector3(15, 0, 5);
        moon.AddComponent<RotateAround>().objectRotate = centre.transform;
        moon.SetActive(true);

        // The label is checked at the end: at 60 frames a second, 1000 / 60 gives 16.7 ms.
        new GameObject("FPS").AddComponent<FPSDisplay>();

        // The target is on layer 9 and stays inactive at first, so each beam shows its
        // unobstructed length before anything can cut it.
        new GameObject("PoolManager").AddComponent<PoolManager>();
        var target = new GameObject("Target") { layer = 9 };
        target.AddComponent<BoxCollider>();
        target.SetActive(false);
        target.transform.position = new Vector3(0, 0, 12);
        var holder = new GameObject("Holder").transform;
        // Only the player beam is told to sphere-cast against layer 9, with radius 0.5.
        ParticleSystem player = Sparkles<Beam, beam_control>(holder, b => { b.EnemyLayer = 1 << 9; b.radiusCast = 0.5f; });
        ParticleSystem overdrive = Sparkles<BeamOverdrive, beam_control_overdrive>(holder, b => { });
        ParticleSystem enemy = Sparkles<EnemyBeam, beam_control_enemy>(holder, b => b.distanceLaser = 20);
        ParticleSystem boss = Sparkles<EnemyBeamBoss6, beam_control_enemyBoss6>(holder, b => b.distanceLaser = 25);

        // The moon starts 10 units along +x from the planet; a quarter turn about world up carries
        // that offset to 10 units along -z, giving (5, 0, -5).
        Host.Run(0.45f);
        // 27 frames at 200 degrees a second: a quarter turn around world up.
        Assert.True(Vector3.Distance(new Vector3(5, 0, -5), moon.transform.position) < 0.01f);
        Assert.Equal(30f, player.shape.length);
        Assert.Equal(30f, overdrive.shape.length);
        Assert.Equal(30f, enemy.shape.length);
        Assert.Equal(25f, boss.shape.length);

        target.SetActive(true);
        Host.Run(1.05f);
        // The sphere (radius 0.5) meets the box's near face at z 11.5, 11 along the cast.
        Assert.Equal(11f, player.shape.length, 3);
        // The enemy beam, given no layer mask here, is not cut by the target and ends at its
        // distanceLaser of 20.
        Assert.Equal(20f, enemy.shape.length);

        // Water offset and tiling follow the current time: offset y is -0.1·t, offset x stays 1,
        // and the scale swings 0.3 around 15 as cos t and sin t.
        float t = Time.time;
        Material waterMaterial = waterRenderer.material;
        Assert.Equal(-0.1f * t, waterMaterial.GetTextureOffset("_MainTex").y, 4);
        Assert.Equal(1f, waterMaterial.GetTextureOffset("_MainTex").x);
        Assert.Equal(Mathf.Cos(t) * 0.3f + 15, waterMaterial.GetTextureScale("_MainTex").x, 4);
        Assert.Equal(Mathf.Sin(t) * 0.3f + 15, waterMaterial.GetTextureScale("_MainTex").y, 4);
        Assert.Equal("16.7 ms (60 fps)", GUI.lastLabel);
    }
}
