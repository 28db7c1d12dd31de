// The host's input script: timed button, axis and key values (the mouse's buttons Mouse0-Mouse6 among the keys), clicks on IMGUI controls by label (or on objects by name), values set into IMGUI sliders and text fields, pointer presses on named UI objects, texts typed into named input fields and the pointer's position, applied to the input, IMGUI and UI stand-ins at the start of the frame whose time reaches them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Rewired;
using Rewired.Platforms.Windows;
using UnityEngine;

public sealed class InputScript
{
    private readonly List<(float time, System.Action apply)> steps = new List<(float, System.Action)>();
    private int next;

    /// <summary>Lines: "time button action 0|1", "time axis action value", "time key key 0|1" (a Rewired keyboard key, or Mouse0-Mouse6), "time click label" (the rest of the line), "time press object position", "time mouse x y" (the pointer's screen position, in pixels from the bottom left), "time type field text" (the rest of the line), "time set control = value" (an IMGUI slider, text field or text area); '#' starts a comment.</summary>
    public static InputScript Load(string path)
    {
        var script = new InputScript();
        int number = 0;
        foreach (var raw in File.ReadAllLines(path))
        {
            number++;
            var line = raw.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 2 && parts[1] == "click")
            {
                var label = line.Substring(line.IndexOf("click", parts[0].Length, StringComparison.Ordinal) + 5).Trim();
                script.steps.Add((float.Parse(parts[0], CultureInfo.InvariantCulture), () => GUIHost.Click(label)));
                continue;
            }
            if (parts.Length > 2 && parts[1] == "set")
            {
                var rest = line.Substring(line.IndexOf("set", parts[0].Length, StringComparison.Ordinal) + 3);
                int eq = rest.IndexOf('=');
                if (eq < 0) throw new FormatException(path + ":" + number + ": expected <time> set <control> = <value>");
                string control = rest.Substring(0, eq).Trim(), text = rest.Substring(eq + 1).Trim();
                script.steps.Add((float.Parse(parts[0], CultureInfo.InvariantCulture), () => GUIHost.Set(control, text)));
                continue;
            }
            if (parts.Length > 3 && parts[1] == "type")
            {
                string field = parts[2], text = line.Substring(line.IndexOf(field, line.IndexOf("type", parts[0].Length, StringComparison.Ordinal) + 4, StringComparison.Ordinal) + field.Length).Trim();
                script.steps.Add((float.Parse(parts[0], CultureInfo.InvariantCulture), () => Type(field, text)));
                continue;
            }
            if (parts.Length != 4) throw new FormatException(path + ":" + number + ": expected <time> <button|axis|key|press> <id-or-name> <value> or <time> mouse <x> <y>");
            float time = float.Parse(parts[0], CultureInfo.InvariantCulture);
            float value = float.Parse(parts[3], CultureInfo.InvariantCulture);
            System.Action apply;
            switch (parts[1])
            {
                case "button": { int id = ActionId(parts[2]); apply = () => ReInput.SetButton(id, value != 0f); break; }
                case "axis": { int id = ActionId(parts[2]); apply = () => ReInput.SetAxis(id, value); break; }
                case "key" when IsMouseButton(parts[2]): { var button = (KeyCode)Enum.Parse(typeof(KeyCode), parts[2]); apply = () => UnityEngine.Input.SetKey(button, value != 0f); break; }
                case "key": { var key = Key(parts[2]); apply = () => ReInput.SetKey(key, value != 0f); break; }
                case "press": { string name = parts[2]; apply = () => Press(name, value); break; }
                case "mouse": { float x = float.Parse(parts[2], CultureInfo.InvariantCulture); apply = () => UnityEngine.Input.mousePosition = new Vector3(x, value, 0f); break; }
                default: throw new FormatException(path + ":" + number + ": unknown kind " + parts[1]);
            }
            script.steps.Add((time, apply));
        }
        // Stable, so clicks given the same time keep their order, one to each OnGUI pass.
        var ordered = script.steps.OrderBy(s => s.time).ToList();
        script.steps.Clear();
        script.steps.AddRange(ordered);
        return script;
    }

    /// <summary>Applies, at the start of every frame, the lines whose time the clock has reached.</summary>
    public void Attach() => EngineHost.FrameStarted += Apply;

    private void Apply()
    {
        while (next < steps.Count && steps[next].time <= Time.time + 1e-5f) steps[next++].apply();
    }

    /// <summary>A number, a name of the instructor action enum, or a constant of the action id classes.</summary>
    private static int ActionId(string text)
    {
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id)) return id;
        if (Enum.TryParse(text, out TellaDor.Input.Actions.Action action)) return (int)action;
        var field = new[] { typeof(RewiredActions), typeof(TellaDor.Services.ButtonActions), typeof(TellaDor.Services.InputActionAxis), typeof(TellaDor.Services.TellaDorInputs) }
            .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
            .FirstOrDefault(f => f.IsLiteral && f.FieldType == typeof(int) && f.Name == text);
        if (field == null) throw new FormatException("Unknown input action " + text);
        return (int)field.GetRawConstantValue();
    }

    /// <summary>
    /// The mouse's left button pressed and released on the active UI object of that name: a
    /// slider is dragged to the position (0 to 1) in between.
    /// </summary>
    private static void Press(string name, float position)
    {
        var target = GameObject.Find(name);
        if (target == null)
        {
            Debug.LogWarning("Input script: no active object " + name + " to click");
            return;
        }
        var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left };
        foreach (var handler in target.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>()) handler.OnPointerDown(pointer);
        var slider = target.GetComponent<UnityEngine.UI.Slider>();
        if (slider != null) slider.normalizedValue = position;
        foreach (var handler in target.GetComponents<UnityEngine.EventSystems.IPointerUpHandler>()) handler.OnPointerUp(pointer);
        foreach (var handler in target.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>()) handler.OnPointerClick(pointer);
    }

    /// <summary>The text typed into the active input field of that name, whose edit then ends (onEndEdit).</summary>
    private static void Type(string name, string text)
    {
        var field = UnityEngine.Object.FindObjectsOfType<TMPro.TMP_InputField>().FirstOrDefault(f => f.name == name && f.isActiveAndEnabled);
        if (field == null)
        {
            Debug.LogWarning("Input script: no active input field " + name + " to type into");
            return;
        }
        field.ActivateInputField();
        field.text = text;
        field.DeactivateInputField();
    }

    /// <summary>The mouse's buttons (Mouse0 the left one), which the engine's own input reads.</summary>
    private static bool IsMouseButton(string text) => text.StartsWith("Mouse", StringComparison.Ordinal) && Enum.TryParse(text, out KeyCode _);

    private static WindowsKeyboardKeyCode Key(string text)
    {
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int code)) return (WindowsKeyboardKeyCode)code;
        return (WindowsKeyboardKeyCode)Enum.Parse(typeof(WindowsKeyboardKeyCode), text);
    }
}
