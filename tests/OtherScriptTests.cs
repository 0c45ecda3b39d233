/*
 * Tests two scripts away from the game flow, on an engine reset before each test, with no save
 * folder or program start: a wheel controller driven by held input and a material factory that
 * caches by shader name.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class OtherScriptTests
{
    public OtherScriptTests() => Engine.Reset();

    [Fact]
    public void WheelSpinsUpToItsCapAndPassesTheClampedMotion()
    {
        var wheel = new GameObject("Wheel");
        Rigidbody body = wheel.AddComponent<Rigidbody>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 50;
        controller.motionVectorRenderer = new GameObject("Blur").AddComponent<MeshRenderer>();
        Material material = controller.motionVectorRenderer.material;
        int motion = Shader.PropertyToID("_MotionAmount");
        // Input is held before every single step; after six steps at acceleration 50 the motion
        // amount must read 0.05, and after 200 more the spin must sit at its cap of -100 with the
        // motion clamped at 0.25.
        for (int i = 0; i < 6; i++) { Input.Hold("up"); Engine.Step(); }
        Assert.Equal(0.05f, material.GetFloat(motion), 3);
        for (int i = 0; i < 200; i++) { Input.Hold("up"); Engine.Step(); }
        Assert.Equal(-100, body.angularVelocity.x, 3);
        Assert.Equal(0.25f, material.GetFloat(motion));
        for (int i = 0; i < 400; i++) { Input.Hold("down"); Engine.Step(); }
        Assert.Equal(-0.25f, material.GetFloat(motion));
    }

    [Fact]
    public void MaterialFactoryCachesOneMaterialPerShader()
    {
        new Shader("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
        // After disposal and one step, the cached material must compare equal to null, and the
        // factory must build a new one rather than return the destroyed instance.
        factory.Dispose();
        Engine.Step();
        Assert.True(bloom == null);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }
}
