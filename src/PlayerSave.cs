using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's own save system: one JSON file per save under Application.persistentDataPath, and
/// the current save that every script reads and writes through Instance. -1 means "nothing yet".
/// </summary>
public class PlayerSave
{
    public enum LastGameType { NoMiniGame, Action, Reflexion, Quizz }

    /// <summary>
    /// The two ruins first, then the ten areas that each hold a gem.
    /// </summary>
    private static readonly string[] areas = { "ruins", "ruins_2", "jungle", "mangrove", "sea", "fleuve", "plage", "mountain", "urbain", "eolienne", "braconnier", "tropical_forest" };

    private static PlayerSave instance;
    private Save save;

    /// <summary>
    /// One player's whole progress; the per-area tables hold the twelve areas.
    /// </summary>
    [System.Serializable]
    public class Save
    {
        public string fileName;
        public string name = "Leo";
        public string gender = "man";
        public float[] skinColor = { 255, 224, 189 };
        public float[] hairColor = { 92, 58, 33 };
        public float[] eyeColor = { 64, 96, 160 };
        public Dictionary<string, string> actualCloth = new Dictionary<string, string>
        {
            { "actualChest", "ruins" }, { "actualHead", "ruins" }, { "actualGauntlet", "transp" }, { "actualNeck", "transp" }, { "actualPant", "ruins" }
        };
        public string lastEnv = "SceneMainScreen";
        public int tutoStep;
        public LastGameType lastGame;
        public float lastScore;
        public Dictionary<string, bool> diamonds = new Dictionary<string, bool>();
        // Stars: index 0 action, 1 reflexion, 2 quiz. Cloth: the same three, then 3 for the hidden objects.
        public Dictionary<string, int[]> stars = new Dictionary<string, int[]>();
        public Dictionary<string, int[]> hiddenObjects = new Dictionary<string, int[]>();
        public Dictionary<string, bool[]> unlockedCloth = new Dictionary<string, bool[]>();
        public Dictionary<string, int> actionHightScore = new Dictionary<string, int>();
        public Dictionary<string, int> reflexionHightScore = new Dictionary<string, int>();
        public Dictionary<string, int> quizzHightScore = new Dictionary<string, int>();
        public Dictionary<string, int> enterArea = new Dictionary<string, int>();
        public Dictionary<string, Dictionary<string, int>> spoke = new Dictionary<string, Dictionary<string, int>>();
        public Dictionary<string, float[]> cameraPosition = new Dictionary<string, float[]>();

        public Save()
        {
            foreach (string area in areas)
            {
                diamonds[area] = false;
                stars[area] = new int[] { -1, -1, -1 };
                hiddenObjects[area] = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
                unlockedCloth[area] = new bool[4];
                actionHightScore[area] = -1;
                reflexionHightScore[area] = -1;
                quizzHightScore[area] = -1;
                enterArea[area] = -1;
                spoke[area] = new Dictionary<string, int>();
                cameraPosition[area] = new float[2];
            }
        }
    }

    /// <summary>
    /// Made on first use: the last save played (its file name is kept in PlayerPrefs), or a new
    /// save when that file is missing.
    /// </summary>
    public static PlayerSave Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerSave();
                string file = Path.Combine(Folder, PlayerPrefs.GetString("lastSave"));
                if (File.Exists(file))
                {
                    instance.save = JsonConvert.DeserializeObject<Save>(File.ReadAllText(file));
                }
                else
                {
                    instance.NewSave();
                }
            }
            return instance;
        }
    }

    private static string Folder
    {
        get { return Path.Combine(Application.persistentDataPath, "Saves"); }
    }

    #region Saves

    /// <summary>
    /// Every save written so far, read from the files, oldest first.
    /// </summary>
    public List<Save> SaveList
    {
        get
        {
            List<Save> list = new List<Save>();
            if (Directory.Exists(Folder))
            {
                string[] files = Directory.GetFiles(Folder, "*.json");
                System.Array.Sort(files);
                foreach (string file in files)
                {
                    list.Add(JsonConvert.DeserializeObject<Save>(File.ReadAllText(file)));
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Makes a new save current; its file is written by the next SaveDatas.
    /// </summary>
    public void NewSave()
    {
        save = new Save { fileName = "save_" + System.DateTime.Now.Ticks + ".json" };
    }

    public void LoadSave(Save loaded)
    {
        save = loaded;
        PlayerPrefs.SetString("lastSave", save.fileName);
    }

    /// <summary>
    /// Deleting the current save leaves a new one in its place, so it is not written back.
    /// </summary>
    public void DeleteSave(Save deleted)
    {
        File.Delete(Path.Combine(Folder, deleted.fileName));
        if (deleted.fileName == save.fileName)
        {
            NewSave();
        }
    }

    public void SaveDatas()
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllText(Path.Combine(Folder, save.fileName), JsonConvert.SerializeObject(save));
        PlayerPrefs.SetString("lastSave", save.fileName);
    }

    /// <summary>
    /// The current save gets a new save's values and keeps its file.
    /// </summary>
    public void ResetDatas()
    {
        save = new Save { fileName = save.fileName };
    }

    #endregion

    #region Last mini-game

    public LastGameType LastGame
    {
        get { return save.lastGame; }
        set { save.lastGame = value; }
    }

    public float LastScoreGet()
    {
        return save.lastScore;
    }

    public void LastScoreSet(float value)
    {
        save.lastScore = value;
    }

    #endregion

    #region Areas

    /// <summary>
    /// The number of gems held.
    /// </summary>
    public int diamondsGet()
    {
        int count = 0;
        foreach (bool diamond in save.diamonds.Values)
        {
            if (diamond)
            {
                count++;
            }
        }
        return count;
    }

    public bool diamondsGet(string area)
    {
        return save.diamonds[area];
    }

    public void diamondsAdd(string area)
    {
        save.diamonds[area] = true;
    }

    public void UnlockAllDiamonds()
    {
        for (int i = 2; i < areas.Length; i++)
        {
            save.diamonds[areas[i]] = true;
        }
    }

    public void UnlockAllCloth()
    {
        foreach (bool[] cloth in save.unlockedCloth.Values)
        {
            for (int i = 0; i < cloth.Length; i++)
            {
                cloth[i] = true;
            }
        }
    }

    /// <summary>
    /// The best star earned, 0 to 2, by game: 0 action, 1 reflexion, 2 quiz.
    /// </summary>
    public int D_StarsGet(string area, int index)
    {
        return save.stars[area][index];
    }

    public void D_StarsSet(string area, int value, int index)
    {
        save.stars[area][index] = value;
    }

    /// <summary>
    /// 1 once hidden object index (0 to 9) of the area is found.
    /// </summary>
    public int D_HiddenObjectsGet(string area, int index)
    {
        return save.hiddenObjects[area][index];
    }

    public void D_HiddenObjectsSet(string area, int value, int index)
    {
        save.hiddenObjects[area][index] = value;
    }

    public bool D_UnlockedClothGet(string area, int number)
    {
        return save.unlockedCloth[area][number];
    }

    public void D_UnlockedClothSet(string area, int number, bool value)
    {
        save.unlockedCloth[area][number] = value;
    }

    public int D_ActionHightScoreGet(string area)
    {
        return save.actionHightScore[area];
    }

    public void D_ActionHightScoreSet(string area, int value)
    {
        save.actionHightScore[area] = value;
    }

    public int D_ReflexionHightScoreGet(string area)
    {
        return save.reflexionHightScore[area];
    }

    public void D_ReflexionHightScoreSet(string area, int value)
    {
        save.reflexionHightScore[area] = value;
    }

    public int D_QuizzHightScoreGet(string area)
    {
        return save.quizzHightScore[area];
    }

    public void D_QuizzHightScoreSet(string area, int value)
    {
        save.quizzHightScore[area] = value;
    }

    public int D_EnterAreaGet(string area)
    {
        return save.enterArea[area];
    }

    public void D_EnterAreaSet(string area, int value)
    {
        save.enterArea[area] = value;
    }

    /// <summary>
    /// What the player has talked about with an animal or a game of the area, -1 if never.
    /// </summary>
    public int SpokeDictionaryGet(string area, string name)
    {
        int value;
        return save.spoke[area].TryGetValue(name, out value) ? value : -1;
    }

    public void SpokeDictionarySet(string area, string name, int value)
    {
        save.spoke[area][name] = value;
    }

    /// <summary>
    /// The camera's saved x and y in the area.
    /// </summary>
    public float[] cameraPositionGet(string area)
    {
        return save.cameraPosition[area];
    }

    public void cameraPositionSet(Vector3 position, string area)
    {
        save.cameraPosition[area] = new float[] { position.x, position.y };
    }

    #endregion

    #region Player

    public string nameGet()
    {
        return save.name;
    }

    public void nameSet(string value)
    {
        save.name = value;
    }

    /// <summary>
    /// "man" or "woman", the suffix of the character's sprites.
    /// </summary>
    public string genderGet()
    {
        return save.gender;
    }

    public void genderSet(string value)
    {
        save.gender = value;
    }

    /// <summary>
    /// Colours are three floats from 0 to 255; the getters give copies, so a caller's slider edits
    /// reach the save only through the setters.
    /// </summary>
    public float[] skinColorGet()
    {
        return (float[])save.skinColor.Clone();
    }

    public void skinColorSet(float r, float g, float b)
    {
        save.skinColor = new float[] { r, g, b };
    }

    public float[] hairColorGet()
    {
        return (float[])save.hairColor.Clone();
    }

    public void hairColorSet(float r, float g, float b)
    {
        save.hairColor = new float[] { r, g, b };
    }

    public float[] eyeColorGet()
    {
        return (float[])save.eyeColor.Clone();
    }

    public void eyeColorSet(float r, float g, float b)
    {
        save.eyeColor = new float[] { r, g, b };
    }

    /// <summary>
    /// The save's own outfit dictionary, so a caller's edits are what SaveDatas writes.
    /// </summary>
    public Dictionary<string, string> D_ActualClothGet()
    {
        return save.actualCloth;
    }

    public string lastEnvGet()
    {
        return save.lastEnv;
    }

    public void lastEnvSet(string value)
    {
        save.lastEnv = value;
    }

    public int tutoStepGet()
    {
        return save.tutoStep;
    }

    public void tutoStepAdd()
    {
        save.tutoStep++;
    }

    #endregion
}
