// Plays the engine's part: builds in code the scene that the editor would hold, runs the frame loop
// and reads a user's clicks and typing from standard input, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Load wires a menu controller, two task controllers and a camera follower to generated panels,
/// input fields and buttons, keeps them in static fields and runs one frame. Execute then applies
/// one text command to the active object with the given name and advances a number of fixed
/// 0.02-second frames. It reports the visible panel, its output text, the body and camera positions
/// and the trail length. Frame calls Start once per behaviour, then Update, then LateUpdate, by
/// reflection and only on behaviours whose objects are active in the hierarchy. All state is
/// static, so Load must run before Execute, and each Load hides the previous scene's roots rather
/// than removing them.
/// </summary>
public static class Program
{
    public static Transform body;
    public static Transform camera;
    /// <summary>
    /// panels and outputs are index-aligned: Execute shows panels[i] with outputs[i], and
    /// outputs[0] is null because the main panel has no output text.
    /// </summary>
    private static GameObject[] panels;
    private static TMP_Text[] outputs;
    private static MonoBehaviour[] behaviours;
    /// <summary>
    /// Starts empty so the first Load has nothing to hide; each later Load deactivates these roots,
    /// which hides their whole subtrees because activeInHierarchy checks parents.
    /// </summary>
    private static GameObject[] roots = { };
    /// <summary>
    /// Kept across loads; Start runs for a behaviour the first frame it is active, so a task
    /// controller on a hidden panel gets its Start only once that panel is shown.
    /// </summary>
    private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

    static void Main()
    {
        Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Execute(line));
        }
    }

    /// <summary>
    /// Builds a fresh scene, hiding the one before, and runs its first frame.
    /// </summary>
    public static void Load()
    {
        foreach (GameObject root in roots)
        {
            root.SetActive(false);
        }
        // Fixed step: a wait of S seconds becomes S / 0.02 frames, e.g. wait 3 runs 150 frames.
        Time.deltaTime = 0.02f;

        GameObject simulationObject = new GameObject("SimulationObject");
        GameObject cameraObject = new GameObject("Camera");
        cameraObject.transform.position = new Vector3(0, 5, -10);
        CameraFollow follow = cameraObject.AddComponent<CameraFollow>();
        follow.target = simulationObject.transform;

        GameObject canvas = new GameObject("Canvas");
        MainMenuController menu = canvas.AddComponent<MainMenuController>();
        menu.mainPanel = Child(canvas, "MainPanel");
        menu.task1Button = AddButton(menu.mainPanel, "Task1Button", "Task 1");
        menu.task2Button = AddButton(menu.mainPanel, "Task2Button", "Task 2");

        menu.task1Panel = Child(canvas, "Task1Panel");
        menu.task1Panel.SetActive(false);
        Task1Controller task1 = menu.task1Panel.AddComponent<Task1Controller>();
        task1.inputT1 = AddField(menu.task1Panel, "Task1T1");
        task1.inputT2 = AddField(menu.task1Panel, "Task1T2");
        task1.inputT3 = AddField(menu.task1Panel, "Task1T3");
        task1.inputA = AddField(menu.task1Panel, "Task1A");
        task1.inputB = AddField(menu.task1Panel, "Task1B");
        task1.outputText = Child(menu.task1Panel, "Task1Output").AddComponent<TMP_Text>();
        task1.startButton = AddButton(menu.task1Panel, "Task1Start", "Start");
        task1.stopButton = AddButton(menu.task1Panel, "Task1Stop", "Stop");
        task1.backButton = menu.backToMenuFromTask1 = AddButton(menu.task1Panel, "Task1Back", "Back");
        task1.simulationObject = simulationObject;

        menu.task2Panel = Child(canvas, "Task2Panel");
        menu.task2Panel.SetActive(false);
        Task2Controller task2 = menu.task2Panel.AddComponent<Task2Controller>();
        task2.inputT1 = AddField(menu.task2Panel, "Task2T1");
        task2.inputT2 = AddField(menu.task2Panel, "Task2T2");
        task2.inputT3 = AddField(menu.task2Panel, "Task2T3");
        task2.inputA = AddField(menu.task2Panel, "Task2A");
        task2.inputB = AddField(menu.task2Panel, "Task2B");
        task2.inputC = AddField(menu.task2Panel, "Task2C");
        task2.inputD = AddField(menu.task2Panel, "Task2D");
        task2.outputText = Child(menu.task2Panel, "Task2Output").AddComponent<TMP_Text>();
        task2.startButton = AddButton(menu.task2Panel, "Task2Start", "Start");
        task2.stopButton = AddButton(menu.task2Panel, "Task2Stop", "Stop");
        task2.backButton = menu.backToMenuFromTask2 = AddButton(menu.task2Panel, "Task2Back", "Back");

        body = simulationObject.transform;
        camera = cameraObject.transform;
        panels = new[] { menu.mainPanel, menu.task1Panel, menu.task2Panel };
        outputs = new[] { null, task1.outputText, task2.outputText };
        behaviours = new MonoBehaviour[] { menu, task1, task2, follow };
        roots = new[] { simulationObject, cameraObject, canvas };
        // Runs Start and the first Update for the menu and the camera follower, the only
        // behaviours whose objects are active at this point.
        Frame();
    }

    /// <summary>
    /// Carries out one command (click NAME, type NAME TEXT or wait SECONDS), runs its frames and
    /// returns what is on screen.
    /// </summary>
    public static string Execute(string command)
    {
        // At most three parts, so typed text keeps its spaces; e.g. "type Task1A 2 3" sets the
        // text "2 3".
        string[] words = command.Split(' ', 3);
        int frames = 1;
        string report = "";
        if (words[0] == "wait")
        {
            // e.g. wait 0.96 gives 0.96 / 0.02 = 48 frames; rounding absorbs float error in the
            // division.
            frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
        }
        else if (GameObject.Find(words.Length > 1 ? words[1] : "") is GameObject target)
        {
            // The target is found among active objects only; a click on a button that is not
            // interactable, or a verb other than click or type, changes nothing but still runs one
            // frame.
            if (words[0] == "click" && target.GetComponent<Button>() is Button button && button.interactable)
            {
                button.onClick.Invoke();
            }
            if (words[0] == "type")
            {
                // Assigns only when the object has an InputField; a type command without text
                // clears the field.
                target.GetComponent<InputField>()?.text = words.Length > 2 ? words[2] : "";
            }
        }
        else
        {
            report = $"{(words.Length > 1 ? words[1] : "")} is not on screen\n";
        }

        for (int i = 0; i < frames; i++)
        {
            Frame();
        }

        // The first active panel gives the header line; the main panel has no output, so its
        // output line is left out.
        int shown = Array.FindIndex(panels, panel => panel.activeInHierarchy);
        LineRenderer trail = body.gameObject.GetComponent<LineRenderer>();
        return report + panels[shown].name + "\n" + (outputs[shown] == null ? "" : outputs[shown].text + "\n") +
            $"body {Format(body.position)}, camera {Format(camera.position)}, trail {(trail == null ? 0 : trail.positionCount)}\n";
    }

    private static void Frame()
    {
        // The list is taken once per frame, so a behaviour shown or hidden during this frame joins
        // or leaves only on the next. Each phase finishes for all active behaviours, in the order
        // menu, task 1, task 2, camera follower, before the next phase begins.
        MonoBehaviour[] active = Array.FindAll(behaviours, behaviour => behaviour.gameObject.activeInHierarchy);
        foreach (MonoBehaviour behaviour in active)
        {
            if (started.Add(behaviour))
            {
                Send(behaviour, "Start");
            }
        }
        foreach (MonoBehaviour behaviour in active)
        {
            Send(behaviour, "Update");
        }
        foreach (MonoBehaviour behaviour in active)
        {
            Send(behaviour, "LateUpdate");
        }
    }

    private static void Send(MonoBehaviour behaviour, string message)
    {
        // Looks up an instance method by name, public or private, and calls it with no arguments;
        // a behaviour without such a method is skipped.
        behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static InputField AddField(GameObject panel, string name)
    {
        return Child(panel, name).AddComponent<InputField>();
    }

    private static Button AddButton(GameObject panel, string name, string caption)
    {
        GameObject button = Child(panel, name);
        // The caption sits on a child label object, while the Button is on the named object, which
        // is the one a click command looks up.
        Child(button, name + "Label").AddComponent<TMP_Text>().text = caption;
        return button.AddComponent<Button>();
    }

    private static string Format(Vector3 v)
    {
        return $"({v.x:F2}, {v.y:F2}, {v.z:F2})";
    }
}
