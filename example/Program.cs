// The host: it does the Unity player's part for the game's scripts, and no more. It registers the two scenes,
// loads the menu and runs the player loop while it reads the player's typed commands, from standard input or a file.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    public static void Main(string[] args)
    {
        bool quit = false;
        // Application.quitting only sets the flag; the command loop and the wait loop both check
        // it, so the host stops after the command during which the game quit.
        Application.quitting += () => quit = true;
        Scenes.Register();
        Application.LoadLevel(0);
        // One frame runs before the first command is read, so the menu has had a frame of updates
        // before any click or show.
        PlayerLoop.Frame();
        // A first argument is read as the path of a command file; without one, commands come from
        // standard input until it ends.
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while (!quit && (line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Console.WriteLine("> " + line);
            if (words.Length == 2 && words[0] == "click")
            {
                if (!Scenes.Click(words[1]))
                    Console.WriteLine(words[1] + " can't be clicked");
            }
            else if (words.Length == 3 && words[0] == "axis" && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                CrossPlatformInputManager.SetAxis(words[1], value);
            else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                // A wait is divided by the step and rounded to a whole count of frames: with a
                // step of 0.02, wait 1 runs 50 frames, and a wait shorter than half a step runs
                // none.
                for (int i = (int)Math.Round(seconds / PlayerLoop.Step); i > 0 && !quit; i--)
                    PlayerLoop.Frame();
            }
            else if (words.Length == 1 && words[0] == "show")
                Show();
            else if (words.Length > 0)
                Console.WriteLine("commands: click NAME | axis NAME VALUE | wait SECONDS | show");
        }
        if (quit)
            Console.WriteLine("The game quit.");
    }

    // What the screen shows: texts, pictures, the buttons that can be clicked, the radar, the vehicle and the traffic.
    static void Show()
    {
        foreach (Text text in All<Text>())
            Console.WriteLine(text.name + ": " + text.text);
        Map map = All<Map>().FirstOrDefault();
        // Images under the radar background are markers, listed below as radar lines instead; an
        // image without a sprite is printed by its fill amount, as the upgrade bars are.
        foreach (Image image in All<Image>().Where(i => !map || i.transform.parent != map.BackGround))
            Console.WriteLine(image.name + ": " + (image.sprite ? image.sprite.name : "fill " + image.fillAmount.ToString(CultureInfo.InvariantCulture)));
        Console.WriteLine("buttons: " + string.Join(" ", All<Button>().Where(b => b.interactable).Select(b => b.name)));
        if (map)
        {
            foreach (Map.ObjectOnTheMap marker in map.objectsOnTheMap)
                Console.WriteLine("radar: " + marker.MapGO.GetComponent<Image>().sprite + " at " + (map.BackGround.anchoredPosition + marker.MapTr.anchoredPosition));
        }
        MissionManager mission = All<MissionManager>().FirstOrDefault();
        if (mission)
        {
            Transform vehicle = mission.controlableVehicle.transform;
            // The heading is rounded before the modulo, so 359.6 degrees prints as 0 rather than
            // 360.
            Console.WriteLine("vehicle: " + vehicle.name + " at " + vehicle.position + " heading " + Math.Round(vehicle.eulerAngles.y) % 360);
            Console.WriteLine("traffic: " + string.Join(" ", All<Car>().Select(c => c.transform.position)));
        }
    }

    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
}
