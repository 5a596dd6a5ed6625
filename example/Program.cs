// The host: builds the level a Unity scene would hold and runs frames read from standard input.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the example level and runs frames that standard input asks for, printing the car's state
/// after each input line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Resets the engine first, since every new GameObject joins Engine.scene. It then builds the
    /// camera, the ground, inactive templates, the player car and two targets, and returns the car.
    /// </summary>
    public static GameObject Level()
    {
        Engine.Reset();
        Make("Camera", tag: "MainCamera").AddComponent<Camera>().orthographicSize = 15;
        var ground = Make("Bottom").AddComponent<BoxCollider2D>();
        ground.size = new Vector2(1000, 1);
        // The ground is one unit tall, so centring it at -0.5 puts its top face at y = 0; Overlap
        // measures from centres using half sizes.
        ground.transform.position.y = -0.5f;
        // The rocket starts inactive, so it is only a template: Engine.Frame and the tests' Find
        // skip it, and active copies come from Instantiate.
        var rocket = Make("Rocket", null, "Bullet", false);
        rocket.AddComponent<BoxCollider2D>();
        rocket.AddComponent<BulletIgnoreVehicles>();
        rocket.AddComponent<DestroyScript>().destroy = 2;
        var particles = Make("Particles", active: false).AddComponent<DestroyScript>().gameObject;
        var broken = Make("BrokenCrate", active: false).AddComponent<DestroyedCrateScript>();
        // Each piece is a child of the broken crate, so copying the crate copies its pieces, and
        // the right, left and center fields are pointed at those copies.
        Transform Piece() => Make("Piece", broken.transform).AddComponent<Animation>().transform;
        broken.right = Piece();
        broken.left = Piece();
        broken.center = Piece();
        var car = Make("Car", tag: "Player");
        car.AddComponent<Rigidbody2D>();
        car.AddComponent<BoxCollider2D>();
        var drive = car.AddComponent<CarController>();
        // The marker is the car's first child, which the tests reach with GetChild(0); it starts
        // hidden.
        Make("Marker", car.transform, active: false);
        drive.car = car.transform;
        drive.bwheel = Make("BackWheel", car.transform).transform;
        drive.fwheel = Make("FrontWheel", car.transform).transform;
        drive.power = 10;
        drive.reverse = 5;
        var gun = car.AddComponent<BulletScript>();
        gun.rocket = rocket.AddComponent<Rigidbody2D>();
        gun.flash = Make("Flash", car.transform).AddComponent<Renderer>();
        // Builds a visible, collidable target at x on the ground line, wired to the shared
        // particles template and to its own AudioSource.
        OnCollision Target(string name, float x, string tag)
        {
            var g = Make(name, tag: tag);
            g.transform.position.x = x;
            g.AddComponent<Renderer>();
            g.AddComponent<BoxCollider2D>();
            var hit = g.AddComponent<OnCollision>();
            hit.particaleObj = particles;
            hit.audioController = g.AddComponent<AudioSource>();
            return hit;
        }
        Target("Crate", 6, "Brick").crate = broken.transform;
        Target("Enemy", 9, "Enemy").bullethole = Make("BulletHole", active: false).transform;
        return car;
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool active = true)
    {
        // The constructor has already put g in Engine.scene and given it a Transform; the
        // initializer then sets tag and active state.
        var g = new GameObject(name) { tag = tag, activeSelf = active };
        parent?.children.Add(g.transform);
        return g;
    }

    /// <summary>
    /// Each input line is split on whitespace, and every word is held as a key for the frames run.
    /// Words naming a GlobalVariable field turn that field on for the same frames. A leading
    /// integer gives the frame count, otherwise one frame runs: "30 W isRace" runs 30 frames
    /// holding W with isRace true, while "0" runs none but still prints.
    /// </summary>
    public static void Main()
    {
        var car = Level().transform;
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split();
            // GetField gives null for words that name no public static field, and the ?. skips
            // them.
            void Hold(bool on) { foreach (var w in words) typeof(GlobalVariable).GetField(w)?.SetValue(null, on); }
            Hold(true);
            for (int i = int.TryParse(words.FirstOrDefault(), out var n) ? n : 1; i > 0; i--)
                Engine.Frame(words);
            Hold(false);
            // Reports time, car pose, speed, camera zoom and ground contact, then how many active
            // objects carry each listed name, so inactive templates are not counted.
            Console.WriteLine($"t={Time.time:F2} x={car.position.x:F2} y={car.position.y:F2} speed={car.GetComponent<Rigidbody2D>().velocity.magnitude:F2} angle={car.eulerAngles.z % 360:F0} camera={Camera.main.orthographicSize:F2} ground={GlobalVariable.isTouchGround} {string.Join(" ", new[] { "Rocket", "Crate", "BrokenCrate", "BulletHole" }.Select(n => $"{n}={Engine.scene.Count(g => g.activeSelf && g.name == n)}"))}");
        }
    }
}
