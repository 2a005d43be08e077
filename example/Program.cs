// The start. No Unity engine runs here, so this program does the engine's part and no more: it
// builds the one scene in code, with the values that the editor would have saved, loads build
// index 0, then presses each argument in order, as a button or a form would. `Name` or
// `Name=value` calls the public method of that name on the scene's components, or else sets the
// field of that name; then a second of frames runs and one status line is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.sceneBuilder = BuildScene;
        SceneManager.LoadScene(0);
        foreach (string arg in args)
        {
            string[] parts = arg.Split('=', 2);
            if (!Press(parts[0], parts.Length > 1 ? parts[1] : null))
            {
                Console.WriteLine("Unknown name, skipped: " + parts[0]);
                continue;
            }
            Engine.RunFrames(60);
            Console.WriteLine(Status());
        }
    }

    // Every build index gets the same scene. Art is a blank placeholder object.
    public static void BuildScene(int buildIndex)
    {
        // Made first, so that it is awake when Attributes.Awake reads its config.
        OfficeManager officeManager = new GameObject("OfficeManager").AddComponent<OfficeManager>();
        int slots = officeManager.coinGenerateSys.config.maxLevel;
        GameObject[] buildings = new GameObject[slots + 1];
        officeManager.offices = new GameObject[slots];
        officeManager.hireBtns = new Button[slots];
        officeManager.employees = new GameObject[slots];
        for (int i = 0; i <= slots; i++)
        {
            buildings[i] = Make("Office" + i, i == 0);
            buildings[i].transform.position = new Vector3(10 * i, 0, 0);
        }
        for (int i = 0; i < slots; i++)
        {
            officeManager.offices[i] = buildings[i + 1];
            officeManager.hireBtns[i] = Make("HireBtn" + i, false).AddComponent<Button>();
            officeManager.employees[i] = Make("Employee" + i, false);
        }

        new GameObject("GameManager").AddComponent<LoadScenes>();
        new GameObject("AnalyzeManager").AddComponent<AnalyzeManager>();
        new GameObject("VfxManager").AddComponent<VfxManager>().buildVfx = new GameObject("BuildVfx");
        ChapterConfig chapter = new GameObject("LevelConfig").AddComponent<ChapterConfig>();
        chapter.levels = Enumerable.Range(1, 10).Select(level => new ChapterConfig.Level { replayPrice = 50 * level }).ToArray();

        // Girl 0 is owned from the start; the others are locked, with dark icons.
        GirlReset girls = new GameObject("_OL_Girl_Change_Manager").AddComponent<GirlReset>();
        GameObject girlList = new GameObject("Girl_Model_List");
        girls.girlModels = new GameObject[3];
        girls.girlHeadIcons = new GameObject[3];
        girls.girlSkills = new GameObject[3];
        girls.lockedGirlSkills = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            girls.girlModels[i] = new GameObject("Girl" + i);
            girls.girlHeadIcons[i] = new GameObject("GirlIcon" + i);
            girls.girlHeadIcons[i].AddComponent<Image>().color = i == 0 ? Color.white : new Color(0.3f, 0.3f, 0.3f, 1);
            girls.girlSkills[i] = Make("GirlSkill" + i, i == 0);
            girls.lockedGirlSkills[i] = Make("LockedGirlSkill" + i, i != 0);
        }
        girls.currentGirl = GameObject.Instantiate(girls.girlModels[0], Vector3.zero, Quaternion.identity);
        girls.currentGirl.transform.SetParent(girlList.transform);
        girls.skill = girls.girlSkills[0];
        girls.effect_Girl_Unlcok = new GameObject("GirlUnlockEffect");
        girls.danceButton = new GameObject("DanceButton");
        girls.equipedInfo = Make("EquipedInfo", false);
        girls.equipGirlButton = new GameObject("EquipGirlButton");
        girls.bugGirlButton = new GameObject("BuyGirlButton");

        // The main camera moves over the office; a second camera follows the player.
        new GameObject("Main Camera").AddComponent<CameraTouchController>().transform.position = new Vector3(0, 10, -10);
        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(2, 0, 0);
        Beside follow = new GameObject("Follow Camera").AddComponent<Beside>();
        follow.transform.position = new Vector3(0, 13, 3);
        follow.target = player.transform;

        Attributes attributes = new GameObject("Attributes").AddComponent<Attributes>();
        attributes.OfficeBuildings = buildings;
        attributes.LevelConfig = chapter.gameObject;
        attributes.coinGenerateConfig = officeManager.coinGenerateSys.config;
        attributes.UnlockedGirlList = new List<int> { 0 };
    }

    static GameObject Make(string name, bool active)
    {
        GameObject made = new GameObject(name);
        made.SetActive(active);
        return made;
    }

    static bool Press(string name, string value)
    {
        BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        foreach (MonoBehaviour behaviour in Engine.behaviours.ToArray())
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, flags);
            FieldInfo field = behaviour.GetType().GetField(name, flags);
            try
            {
                if (method != null)
                {
                    // The value goes to the first parameter; the others take their defaults.
                    object[] arguments = method.GetParameters().Select(p =>
                        p.Position == 0 && value != null ? Convert.ChangeType(value, p.ParameterType)
                        : p.HasDefaultValue ? p.DefaultValue
                        : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                    object result = method.Invoke(behaviour, arguments);
                    if (method.ReturnType != typeof(void))
                    {
                        Console.WriteLine(name + " returned " + result);
                    }
                    return true;
                }
                if (field != null)
                {
                    field.SetValue(behaviour, Convert.ChangeType(value, field.FieldType));
                    return true;
                }
            }
            catch (Exception e)
            {
                // As in Unity, an exception in a script is logged and the game goes on.
                Exception thrown = e.InnerException ?? e;
                Console.WriteLine(thrown.GetType().Name + ": " + thrown.Message);
                return true;
            }
        }
        return false;
    }

    static string Status()
    {
        Attributes a = Engine.behaviours.OfType<Attributes>().First();
        string buildings = string.Concat(a.OfficeBuildings.Select(b => b.activeSelf ? "1" : "0"));
        string girls = string.Join(",", ES3.Load("UnlockedGirlList", a.UnlockedGirlList));
        return $"Coin {a.Coin} | StarCoin {a.StarCoin} | HP {a.PlayerHP} (level {a.PlayerHPLevel}) | Damage {a.PlayerBombDamage} (level {a.PlayerBombLevel})"
            + $" | ExtraCoin {a.ExtraCoin} (level {a.ExtraCoinLevel}) | Costs HP {a.HPUpgradeCost} Damage {a.DmgUpgradeCost} ExtraCoin {a.ExtraCoinUpgradeCost}"
            + $" | currentLevel {a.currentLevel} | OfficeLevel {a.OfficeLevel} (buildings {buildings}) | HireEmployees {a.hireEmployees}"
            + $" | GirlIndex {a.GirlIndex} (unlocked {girls}) | Follow Camera {Engine.behaviours.OfType<Beside>().First().transform.position}";
    }
}
