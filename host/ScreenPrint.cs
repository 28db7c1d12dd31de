// The host's view of the HUD (the renderer is a stand-in): the vehicles' mirror glass drawn or not, then the texts of the current screen's active components, as the
// screen would show them, with their lamps (images) on or off and their bars' sizes; what a transparent canvas group
// holds is not shown. Then the open panels of the training manager editor (item and menu panels, wizard pages, dialog) with their texts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TellaDor.HUD;
using TellaDor.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public static class ScreenPrint
{
    /// <summary>The lines of the print: the screen's name, then each active component with what it shows.</summary>
    public static List<string> Lines()
    {
        var lines = new List<string>();
        foreach (var mirrors in UnityEngine.Object.FindObjectsOfType<SelectionRearviewsDescriptor>())
            lines.Add("Mirror glass of " + mirrors.name + ": " + string.Join(", ", mirrors.rearviewsObjects.Select(glass => glass.name + (glass.enabled ? " on" : " off"))));
        var gui = ProjectContext.Instance.Container.Resolve<IGUIService>() as TellaDorGUIService;
        var screen = gui?.CurrentScreenName == null ? null : gui.GetUIRoot().transform.Find(gui.CurrentScreenName);
        if (screen == null)
        {
            lines.Add("Screen: none");
            EditorPanels(lines);
            return lines;
        }
        lines.Add("Screen " + gui.CurrentScreenName + (screen.gameObject.activeInHierarchy ? "" : " (hidden)"));
        if (gui.LastPopup != null) lines.Add("  Popup: " + Shown(gui.LastPopup.title) + " " + Shown(gui.LastPopup.message));
        var owners = screen.GetComponentsInChildren<AbstractHComponent>(true).Select(c => c.transform).Distinct().ToList();
        Print(lines, screen, screen, owners, "  ");
        foreach (var owner in owners)
        {
            var components = owner.GetComponents<AbstractHComponent>().Where(c => c.isActiveAndEnabled).ToList();
            if (components.Count == 0) continue;
            lines.Add("  " + string.Join(", ", components.Select(c => c.GetType().Name)) + " [" + Path(screen, owner) + "]");
            Print(lines, owner, owner, owners, "    ");
        }
        EditorPanels(lines);
        return lines;
    }

    /// <summary>The editor's open panels, wizard pages and dialog, each with what it shows.</summary>
    private static void EditorPanels(List<string> lines)
    {
        var open = UnityEngine.Object.FindObjectsOfType<PanelController>().Where(p => p.isActiveAndEnabled && p.PanelEnabled()).Select(p => p.GetPanelTransform())
            .Concat(UnityEngine.Object.FindObjectsOfType<TrainingManager.UI.WizardPage>().Where(p => p.isActiveAndEnabled).Select(p => p.transform))
            .Concat(UnityEngine.Object.FindObjectsOfType<TMRuntimeDialog>().Where(d => d.isActiveAndEnabled).Select(d => d.transform)).Distinct();
        foreach (var panel in open)
        {
            lines.Add("Editor panel " + Path(null, panel));
            Print(lines, panel, panel, new List<Transform>(), "  ");
        }
    }

    /// <summary>What the objects under root show, down to the next component's object.</summary>
    private static void Print(List<string> lines, Transform root, Transform at, List<Transform> owners, string indent)
    {
        if (!at.gameObject.activeInHierarchy) return;
        var group = at.GetComponent<CanvasGroup>();
        if (group != null && group.alpha <= 0f) return;
        if (at != root && owners.Contains(at)) return;
        string value = Value(at);
        if (value != null) lines.Add(indent + (at == root ? at.name : Path(root, at)) + ": " + value);
        for (int i = 0; i < at.childCount; i++) Print(lines, root, at.GetChild(i), owners, indent);
    }

    private static string Value(Transform at)
    {
        var text = at.GetComponent<Text>();
        if (text != null && text.enabled) return "\"" + Shown(text.text) + "\"";
        var tmp = at.GetComponent<TMP_Text>();
        if (tmp != null && tmp.enabled) return "\"" + Shown(tmp.text) + "\"";
        var scrollbar = at.GetComponent<Scrollbar>();
        if (scrollbar != null) return Mathf.RoundToInt(scrollbar.size * 100) + "%";
        var image = at.GetComponent<Image>();
        if (image != null) return Lit(image) ? "on" : "off";
        return null;
    }

    /// <summary>An image is lit when it is drawn, opaque and bright (dimmed segments are dark grey).</summary>
    private static bool Lit(Image image)
    {
        var color = image.color;
        return image.enabled && color.a > 0f && image.canvasRenderer.GetAlpha() > 0f && Math.Max(color.r, Math.Max(color.g, color.b)) >= 0.5f;
    }

    /// <summary>The text without its rich-text tags (e.g. "&lt;mspace=0.47em&gt;052&lt;/mspace&gt;" shows "052").</summary>
    private static string Shown(string text) => text == null ? "" : Regex.Replace(text, "<[^>]*>", "");

    private static string Path(Transform root, Transform at)
    {
        var names = new List<string>();
        for (var t = at; t != null && t != root; t = t.parent) names.Insert(0, t.name);
        return string.Join("/", names);
    }
}
