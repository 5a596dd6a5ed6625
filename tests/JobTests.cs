/*
 * Runs the example level frame by frame through Engine.Frame and checks driving, camera zoom, air
 * control, ground contact, speed limits, failure, shooting and target hits. xUnit makes a new
 * instance per test, so the car field rebuilds the level each time. GlobalVariable fields and
 * Engine.physicsSteps are static and Engine.Reset leaves them alone, so a test that changes them
 * must restore them itself, as Drive and Shooting do.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GlobalVariable;

// On the example level: power 10, reverse 5, frames of 1/64 s.
public class JobTests
{
    readonly GameObject car = Program.Level();

    /// <summary>
    /// Holds the same keys on every frame, so a button counts as pressed down only on the first
    /// frame of a run, unless the previous run already held it.
    /// </summary>
    static void Run(int frames, params string[] held) { for (int i = 0; i < frames; i++) Engine.Frame(held); }

    /// <summary>
    /// Matches only active objects, so inactive templates such as the rocket prefab are skipped;
    /// gives the first match, or null if there is none.
    /// </summary>
    static GameObject Find(string name) => Engine.scene.Find(g => g.activeSelf && g.name == name);

    [Fact]
    public void Drive()
    {
        Run(30, "W");
        var size = Camera.main.orthographicSize;
        Assert.True(size < 13);
        // Set for exactly one frame and then cleared, since Level does not reset this static flag.
        isBoast = true;
        Run(1, "S");
        isBoast = false;
        Run(1);
        Assert.True(Camera.main.orthographicSize > size);
        Assert.Equal((495 / 64f, -310f), (car.GetComponent<Rigidbody2D>().velocity.x, car.GetComponent<CarController>().fwheel.eulerAngles.z));
    }

    [Fact]
    public void AirControlAndFlip()
    {
        Run(1, "R");
        Run(1, "A");
        Run(2, "D");
        car.GetComponent<CarController>().isgrounded = true;
        Run(1, "A");
        Assert.Equal((-750 / 64f, 0f), (car.GetComponent<Rigidbody2D>().angularVelocity, car.transform.position.y));
        car.transform.eulerAngles = new Vector3(0, 0, 170);
        Run(1, "R");
        Assert.Equal((0f, 3f), (car.transform.eulerAngles.z, car.transform.position.y));
    }

    [Fact]
    public void GroundContact()
    {
        // The marker is the car's first child in Level.
        var marker = car.transform.GetChild(0).gameObject;
        Run(1);
        Assert.True(isTouchGround && marker.activeSelf);
        // Lifting the car clears the ground box, whose top is at y = 0.
        car.transform.position.y = 5;
        Run(1);
        Find("Crate").transform.position = car.transform.position;
        Run(1);
        Assert.False(isTouchGround || marker.activeSelf);
    }

    [Fact]
    public void SpeedCap()
    {
        var body = car.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(0, -250);
        Run(1);
        Assert.Equal(-200, body.velocity.y);
    }

    [Fact]
    public void LevelFailure()
    {
        carHealth = 99;
        Run(1);
        Assert.False(levelFailed);
        carHealth = 100;
        Run(1);
        Assert.True(levelFailed);
    }

    [Fact]
    public void Shooting()
    {
        var gun = car.GetComponent<BulletScript>();
        // Keeps the car far from both targets, which sit at x 6 and 9.
        car.transform.position.x = -100;
        // With no physics step, nothing moves or runs FixedUpdate in this frame, so the rocket's
        // velocity is read as set; the static value is restored right after.
        Engine.physicsSteps = 0;
        Run(1, "Fire1");
        Engine.physicsSteps = 1;
        Assert.True(gun.flash.enabled && Find("Rocket").GetComponent<Rigidbody2D>().velocity.x == 10);
        Run(1);
        Assert.False(gun.flash.enabled);
        Run(1, "Fire1");
        gun.fireBtnDown();
        Run(40);
        gun.fireBtnUp();
        Run(40);
        Assert.Equal(2, Engine.scene.Count(g => g.activeSelf && g.name == "Rocket"));
    }

    [Fact]
    public void RocketsPassThePlayersCar()
    {
        Run(2, "Fire1");
        Assert.Contains((car.GetComponent<Collider2D>(), Find("Rocket").GetComponent<Collider2D>()), Physics2D.ignored);
    }

    [Fact]
    public void Hits()
    {
        var crate = Find("Crate");
        car.transform.position.x = 6;
        Run(1);
        Assert.False(crate.GetComponent<AudioSource>().isPlaying);
        Run(2, "Fire1");
        Assert.True(crate.GetComponent<AudioSource>().isPlaying && Find("Rocket") == null);
        Run(7);
        Assert.False(crate.GetComponent<Renderer>().enabled || crate.GetComponent<BoxCollider2D>().enabled);
        Run(64);
        Assert.Null(Find("Crate"));
        Run(14, "Fire1");
        Assert.Equal(7.03125f, Find("BulletHole").transform.position.x);
        Run(640);
        Assert.True(Find("Enemy") != null && Find("BulletHole") == null);
    }

    [Fact]
    public void BrokenCrate()
    {
        // Template piece: its clip must stay null after the copies animate, showing that
        // Instantiate copied it rather than sharing it.
        var prefab = Find("Crate").GetComponent<OnCollision>().crate.GetChild(0);
        Run(41, "Fire1");
        var broken = Find("BrokenCrate").GetComponent<DestroyedCrateScript>();
        Run(96);
        var pieces = new[] { broken.right, broken.left, broken.center, prefab };
        Assert.Equal(new[] { "CrateDisappear", "CrateDisappear", "CrateDisappear", null }, pieces.Select(p => p.GetComponent<Animation>().clip));
        Assert.NotNull(Find("BrokenCrate"));
        Run(1);
        Assert.Null(Find("BrokenCrate"));
    }

    [Fact]
    public void TimedRemoval()
    {
        Run(98, "Fire1");
        Assert.NotNull(Find("Particles"));
        Run(1);
        Assert.Null(Find("Particles"));
    }
}
