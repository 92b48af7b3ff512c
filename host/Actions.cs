using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's actions: wait, click, key, drive, screen, quit.
/// </summary>
public static class Actions
{
    public const string Usage = "actions: wait <seconds> | click <object> [<method> [<arg>]] | key <KeyCode> | drive <x> <z> | screen | quit";

    /// <summary>
    /// Applies one action line; false on quit.
    /// </summary>
    public static bool Apply(string line)
    {
        string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#"))
        {
            return true;
        }
        Console.WriteLine("> " + line.Trim());
        switch (a[0])
        {
            case "wait":
                Engine.Run(Number(a[1]));
                break;
            case "click":
                Click(a);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                Engine.Frame();
                break;
            case "drive":
                Drive(Number(a[1]), Number(a[2]));
                break;
            case "screen":
                Console.Write(Screen());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine(Usage);
                break;
        }
        return true;
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The object name may hold spaces ("Stage 2"): the longest run of words naming an active
    /// object is the name, the words after it are the method and its argument.
    /// </summary>
    static void Click(string[] a)
    {
        for (int n = a.Length - 1; n >= 1; n--)
        {
            GameObject go = GameObject.Find(string.Join(" ", a, 1, n));
            if (go != null)
            {
                Click(go, n + 1 < a.Length ? a[n + 1] : null, n + 2 < a.Length ? a[n + 2] : null);
                Engine.Frame();
                return;
            }
        }
        Console.WriteLine("no active object named " + string.Join(" ", a, 1, a.Length - 1));
    }

    public static void Click(GameObject go, string method = null, string arg = null)
    {
        if (method == null)
        {
            // A button (itself a click handler) takes the click only while interactable.
            IPointerClickHandler handler = go.GetComponent<IPointerClickHandler>();
            Button button = go.GetComponent<Button>();
            if (handler == null || (button != null && !button.IsInteractable()))
            {
                Console.WriteLine(go.name + (handler == null ? " takes no click" : " is not interactable"));
                return;
            }
            handler.OnPointerClick(new PointerEventData(EventSystem.current));
        }
        else if (arg == null)
        {
            go.SendMessage(method);
        }
        else
        {
            // The argument takes the type of the receiving method's parameter.
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == method && m.GetParameters().Length == 1)
                        {
                            Type p = m.GetParameters()[0].ParameterType;
                            go.SendMessage(method, p.IsEnum ? Enum.Parse(p, arg, true) : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture));
                            return;
                        }
                    }
                }
            }
            Console.WriteLine(go.name + " has no method " + method + " taking one argument");
        }
    }

    /// <summary>
    /// Moves the player's car to (x, z) one unit per frame, facing the way, so the triggers on the
    /// way fire.
    /// </summary>
    public static void Drive(float x, float z)
    {
        if (VehicleHealth.Instance == null || !VehicleHealth.Instance.Car.isStarted)
        {
            Console.WriteLine("no running car to drive");
            return;
        }
        Transform car = VehicleHealth.Instance.transform;
        Vector3 from = car.position;
        Vector3 to = new Vector3(x, from.y, z);
        int steps = Mathf.CeilToInt((to - from).magnitude);
        if (steps > 0)
        {
            car.rotation = Quaternion.LookRotation(to - from);
        }
        for (int i = 1; i <= steps; i++)
        {
            car.position = Vector3.Lerp(from, to, (float)i / steps);
            Engine.Frame();
        }
    }

    /// <summary>
    /// What a player would see: the scene, then in creation order every shown UI text, button,
    /// part-filled image and slider, then the labels drawn by OnGUI.
    /// </summary>
    public static string Screen()
    {
        var sb = new StringBuilder("[" + Application.loadedLevelName + "]" + Environment.NewLine);
        foreach (UIBehaviour ui in UnityEngine.Object.FindObjectsOfType<UIBehaviour>())
        {
            if (!Shown(ui))
            {
                continue;
            }
            if (ui is Text text && text.enabled && text.text.Trim() != string.Empty)
            {
                sb.AppendLine("  " + ui.name + ": " + text.text.Trim());
            }
            else if (ui is Button button)
            {
                sb.AppendLine("  [" + ui.name + "]" + (button.IsInteractable() ? "" : " (disabled)"));
            }
            else if (ui is Image image && image.fillAmount < 1f)
            {
                sb.AppendLine("  " + ui.name + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            else if (ui is Slider slider)
            {
                sb.AppendLine("  " + ui.name + ": slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
        foreach (string label in GUI.labels)
        {
            sb.AppendLine("  " + label);
        }
        if (VehicleHealth.Instance != null)
        {
            Map(sb, VehicleHealth.Instance.transform.position);
        }
        return sb.ToString();
    }

    /// <summary>
    /// The city around the car, as the minimap shows it: the blocks with their exits, the missions,
    /// pickups and survivors, and the zombies out.
    /// </summary>
    static void Map(StringBuilder sb, Vector3 car)
    {
        sb.AppendLine("  car at " + Where(car) + (VehicleHealth.Instance.isAlive ? "" : " (wrecked)"));
        foreach (CityBlock block in UnityEngine.Object.FindObjectsOfType<CityBlock>())
        {
            sb.AppendLine("  block at " + Where(block.transform.position) + " exits " + string.Join(" ", block.exitDirections.Keys)
                + (block == CityManager.Instance.currentBlock ? " (car here)" : ""));
        }
        foreach (MonoBehaviour thing in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (thing is BaseMission || thing is DeliverCollision)
            {
                sb.AppendLine("  " + thing.name + " at " + Where(thing.transform.position));
            }
        }
        int zombies = 0;
        float nearest = float.MaxValue;
        foreach (BaseZombie zombie in UnityEngine.Object.FindObjectsOfType<BaseZombie>())
        {
            zombies++;
            nearest = Mathf.Min(nearest, Vector3.Distance(car, zombie.transform.position));
        }
        sb.AppendLine("  zombies out: " + zombies + (zombies > 0 ? ", nearest " + Mathf.RoundToInt(nearest) + " away" : ""));
    }

    static string Where(Vector3 p)
    {
        return "(" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.z) + ")";
    }

    // Hidden by a faded-out group, a switched-off canvas or a world canvas whose camera is off.
    static bool Shown(Component c)
    {
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            Canvas canvas = t.GetComponent<Canvas>();
            if ((g != null && g.alpha <= 0.01f) || (canvas != null && (!canvas.enabled || (canvas.worldCamera != null && !canvas.worldCamera.enabled))))
            {
                return false;
            }
        }
        return true;
    }
}
