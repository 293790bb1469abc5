// The player: plays the scene from typed lines and prints what is on screen after each.
using System;
using UIFrameWork;
using UnityEngine;
using com.sytelor;

public static class Program
{
    public static void Main(string[] args)
    {
        // With "--mobile" anywhere among the arguments, the scripts read Android from
        // Application.platform, already before the scene loads.
        if (Array.IndexOf(args, "--mobile") >= 0)
            Application.platform = RuntimePlatform.Android;
        Scene.Load();
        // The loop starts with the made-up line "start", so frames run once before any input. It
        // stops on "quit" or at the end of input, where ReadLine gives null.
        for (string line = "start"; line != null && line.Trim() != "quit"; line = Console.ReadLine())
        {
            // The two added spaces always give three words, even for one-word commands: "click"
            // splits into "click", "", "". "type Name hi there" gives "type", "Name", "hi there
            // ", hence the Trim further down.
            string[] words = (line.Trim() + "  ").Split(' ', 3);
            // The lookup runs for every command, but "start" and "key" never use its result.
            GameObject target = Scene.Find(words[1]);
            KeyCode key;
            if (words[0] == "start")
                Scene.Run();
            else if (words[0] == "key" && Enum.TryParse(words[1], out key))
                Scene.Key(key);
            else if (words[0] == "click" && target != null)
                Scene.Click(target);
            else if (words[0] == "type" && target != null && target.GetComponent<UIInput>() != null)
                Scene.Type(target, words[2].Trim());
            else
                Console.WriteLine("? type NAME TEXT | click NAME | key Tab|Return|KeypadEnter | quit");
            // After every command, known or not, the whole tree under the UI root is printed.
            Print(Global.UIRoot.transform, string.Empty);
            Console.WriteLine();
        }
    }

    // Each active object and what it shows.
    static void Print(Transform parent, string indent)
    {
        // Goes depth-first in child order, two more spaces per level. An inactive object is
        // skipped along with everything below it.
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject go = parent.GetChild(i).gameObject;
            if (!go.activeSelf)
                continue;
            UILabel label = go.GetComponent<UILabel>();
            UIInput input = go.GetComponent<UIInput>();
            UIToggle toggle = go.GetComponent<UIToggle>();
            UISprite sprite = go.GetComponent<UISprite>();
            Vector3 at = go.transform.localPosition;
            Console.WriteLine(indent + go.name
                + (label != null && label.text != null ? " \"" + label.text + "\"" : string.Empty)
                + (input != null ? " [" + input.value + "]" + (input.isSelected ? " selected" : string.Empty) : string.Empty)
                + (toggle != null ? (toggle.value ? " on" : " off") : string.Empty)
                + (sprite != null ? " width " + sprite.width : string.Empty)
                + (go.GetComponent<WindowWidget>() != null || go.GetComponent<UITweener>() != null ? " at (" + at.x + ", " + at.y + ")" : string.Empty));
            Print(go.transform, indent + "  ");
        }
    }
}
