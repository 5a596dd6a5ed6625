using UnityEngine;
using Xunit;
using static GlobalVariable;

// On the example level: power 10, reverse 5, frames of 1/64 s.
public class JobTests
{
    readonly GameObject car = Program.Level();

    static void Run(int frames, params string[] held) { for (int i = 0; i < frames; i++) Engine.Frame(held); }

    static GameObject Find(string name) => Engine.scene.Find(g => g.activeSelf && g.name == name);

    [Fact]
    public void Drive()
    {
        Run(30, "W");
        var size = Camera.main.orthographicSize;
        Assert.True(size < 13);
        isBoast = true;
        Run(1, "S");
        isBoast = false;
        Run(1);
        Assert.True(Camera.main.orthographicSize > size);
        Assert.Equal((495 / 64f, -310f), (car.GetComponent<Rigidbody2D>().velocity.x, car.GetComponent<CarController>().fwheel.eulerAngles.z));
    }
}
