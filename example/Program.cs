using UnityEngine;

/// <summary>
/// Plays one level as a player would, printing what the game logs and a line after each step.
/// </summary>
public static class Program
{
    static Scene scene;

    static void Step(string what) => System.Console.WriteLine($"-- {what}: {scene.Status}");

    public static void Main()
    {
        scene = new Scene();
        scene.Play(0.5f);
        Step("level ready");

        scene.TouchStartArea();
        scene.Play(Scene.FrameTime);
        Step("touched the start area");

        scene.Hold(new Vector3(540, 800, 0));
        scene.Play(0.5f);
        Step("held to shoot for 0.5 s");

        scene.Release();
        scene.Play(0.25f);
        Step("let go");

        scene.TapPerfectButton();
        Step("tapped the perfect button");
        while (!scene.perfectManager.isPerfectButtonClickable())
        {
            scene.Play(0.25f);
            Step("perfect mode running");
        }
        Step("perfect mode ended");
    }
}
