/*
 * Keeps the level block prefabs grouped by difficulty, builds block sequences for story missions
 * and the endless mode, and remembers across launches which blocks have already been handed out.
 * Awake sets up the singleton, groups prefab indices by each Block's difficulty, then either
 * restores the per-difficulty unused/used lists from PlayerPrefs or seeds them with every block
 * marked unused. LoadUsedBlocksIndex returns a stored mission sequence or calls GeneratingMission,
 * which draws blocks through GetBlockIndex, stores the sequence and saves the lists. A negative
 * entry in a sequence stands for the same block index with its sign flipped, which is why the
 * count check in LoadUsedBlocksIndex takes the absolute value to find the prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// у нас всего 57 блоков; пришлось класть под управление породителя
/// так-как массив с None сериализуется нормально, с компонентом NoneType или Dictionary - нет 
/// </summary>
public class BlocksController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject instead of replacing
    /// this.
    /// </summary>
    public static BlocksController Instance;
    [Header("Number: easy#15; normal#18; hard#20; (19?) extreme#4")]
    public GameObject[] Blocks;
    /// <summary>
    /// Indexed by the Block.Difficult value; in each dictionary key 0 holds block indices not yet
    /// used and key 1 those already used, in the order GetBlockIndex cycles through them.
    /// </summary>
    public Dictionary<int, List<int>>[] difficultiesDictionaries;//0 - easy; 1 - normal; 2 - hard; 3 - extreme
    /// <summary>
    /// Prefab indices grouped by difficulty; rebuilt on every Awake and never modified afterwards,
    /// because the endless mode draws from copies.
    /// </summary>
    public List<int>[] BlocksByDifficulty;

    /// <summary>
    /// These four are replaced wholesale by Load when saved data exists, so
    /// difficultiesDictionaries must be rebuilt after that.
    /// </summary>
    private Dictionary<int, List<int>> easyDictionary = new Dictionary<int, List<int>>(capacity: 30);
    private Dictionary<int, List<int>> normalDictionary = new Dictionary<int, List<int>>(capacity: 30);
    private Dictionary<int, List<int>> hardDictionary = new Dictionary<int, List<int>>(capacity: 30);
    private Dictionary<int, List<int>> extrmeDictionary = new Dictionary<int, List<int>>(capacity: 30);

    /// <summary>
    /// Filled by the first pass of BlockInit and handed to the dictionaries as their key 0 lists
    /// when no save exists, so GetBlockIndex removes blocks from these same objects.
    /// </summary>
    List<int> easyBlocksList = new List<int>(capacity: 30);
    List<int> normalBlocksList = new List<int>(capacity: 30);
    List<int> hardBlocksList = new List<int>(capacity: 30);
    List<int> extremeBlocksList = new List<int>(capacity: 30);

    /// <summary>
    /// Indexed by biomeCase; each name becomes part of a PlayerPrefs key
    /// "&lt;name&gt;_&lt;missionNum&gt;", so renaming one leaves that biome's stored sequences
    /// unreachable.
    /// </summary>
    public string[] biomesMissions = { "First Biome", "Second Biome", "Third Biome", "Easy Biome", "Normal Biome", "Hard Biome", "Extreme Biome" };

    /// <summary>
    /// Rows are consecutive stages of the endless mode; columns are counts of easy, normal, hard
    /// and extreme blocks. Column totals are 15, 18, 18 and 4, so a run needs at least that many
    /// blocks of each difficulty.
    /// </summary>
    static int[][] infinityMissiondifficultyBlocks = new int[][]    
    {
        new int[]{ 3,1,0,0},
        new int[]{ 2,2,0,0},
        new int[]{ 2,3,1,0},
        new int[]{ 2,3,2,0},
        new int[]{ 2,3,2,0},
        new int[] { 2, 2, 2, 0 },
        new int[] { 1, 2, 2, 0 },
        new int[] { 1, 1, 3, 0 },
        new int[] { 0, 1, 3, 0 },
        new int[] { 0, 0, 2, 1 },
        new int[] { 0, 0, 1, 1 },
        new int[] { 0, 0, 0, 2 }
    };

    [System.Serializable]
    public class SerializableList
    {
        public List<int> list;
        public SerializableList(List<int> list)
        {
            this.list = list;
        }
    }
    /// <summary> To Serialize Dictionary  </summary>
    [System.Serializable]
    public class WrapperBlock
    {
        /// <summary>
        /// Parallel lists where values[j] belongs to keys[j]; both come from one enumeration of the
        /// same dictionary, so their orders agree.
        /// </summary>
        public List<int> keys;
        public List<SerializableList> values;
        public WrapperBlock(Dictionary<int, List<int>> dict)
        {
            keys = dict.Keys.ToList();
            values = dict.Values.ToList().ConvertAll(x => new SerializableList(x));
        }
    }
    public const string save_key = "save_key";
    /// <summary> Call, when used any block </summary>
    public void Save()
    {
        // Array positions are easy, normal, hard, extreme, and Load reads them back by these same
        // positions.
        WrapperBlock[] wrapperBlocksForSave = new WrapperBlock[]
        {
            new WrapperBlock(easyDictionary),
            new WrapperBlock(normalDictionary),
            new WrapperBlock(hardDictionary),
            new WrapperBlock(extrmeDictionary),
        };
        PlayerPrefsSerializer.Save(save_key, wrapperBlocksForSave);
    }
    private bool Load()
    {
        WrapperBlock[] wrapperBlocksForLoad = PlayerPrefsSerializer.Load<WrapperBlock[]>(save_key);
        // Null means nothing stored yet; Awake then seeds fresh dictionaries instead.
        if (wrapperBlocksForLoad == null) return false;

        easyDictionary = AssembleDictionary(wrapperBlocksForLoad[0].keys, wrapperBlocksForLoad[0].values);
        normalDictionary = AssembleDictionary(wrapperBlocksForLoad[1].keys, wrapperBlocksForLoad[1].values);
        hardDictionary = AssembleDictionary(wrapperBlocksForLoad[2].keys, wrapperBlocksForLoad[2].values);
        extrmeDictionary = AssembleDictionary(wrapperBlocksForLoad[3].keys, wrapperBlocksForLoad[3].values);

        // Rebuilt because the array still referenced the dictionaries that Load just replaced.
        difficultiesDictionaries = new[] { easyDictionary, normalDictionary, hardDictionary, extrmeDictionary };

        return true;
    }
    private static Dictionary<int, List<int>> AssembleDictionary(List<int> keys, List<SerializableList> values)
    {
        // Pairs each key with the value at the same position; ToDictionary throws on a duplicate
        // key.
        return keys.Select((k, j) => new { k, v = values[j] }).ToDictionary(y => y.k, y => y.v.list);
    }
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        DontDestroyOnLoad(gameObject);
        // Must run before Load or GeneratingDictionary, since the seeded dictionaries take the
        // lists filled here.
        BlockInit();//not belong to the save
        if (!Load()) GeneratingDictionary();
    }
    private void BlockInit()
    {
        // The first pass fills the field lists; the second builds separate lists with the same
        // content for BlocksByDifficulty, so removals from the dictionaries never shrink it.
        BlocksByDifficulty = new[] { easyBlocksList, normalBlocksList, hardBlocksList, extremeBlocksList };
        for (int i = 0; i < Blocks.Length; i++)//group the blocks according to their difficulty
        {
            GameObject go = Blocks[i];
            Block.Difficult difficult = go.GetComponent<Block>().difficult;

            // Casting the enum to an index assumes its values run 0 to 3 in the same order as the
            // array.
            List<int> diff = BlocksByDifficulty[(int)difficult];
            diff.Add(i);
        }
        List<int> easyBlocks = new List<int>(capacity: 30);
        List<int> normalBlocks = new List<int>(capacity: 30);
        List<int> hardBlocks = new List<int>(capacity: 30);
        List<int> extremeBlock = new List<int>(capacity: 30);
        BlocksByDifficulty = new[] { easyBlocks, normalBlocks, hardBlocks, extremeBlock };
        for (int i = 0; i < Blocks.Length; i++)//group the blocks according to their difficulty
        {
            GameObject go = Blocks[i];
            Block.Difficult difficult = go.GetComponent<Block>().difficult;

            List<int> diff = BlocksByDifficulty[(int)difficult];
            diff.Add(i);
        }
    }
    private void GeneratingDictionary()
    {
        // Every block starts unused; key 1 is only created by the first block handed out.
        easyDictionary.Add(0, easyBlocksList);
        normalDictionary.Add(0, normalBlocksList);
        hardDictionary.Add(0, hardBlocksList);
        extrmeDictionary.Add(0, extremeBlocksList);
        difficultiesDictionaries = new[] { easyDictionary, normalDictionary, hardDictionary, extrmeDictionary };
    }
    /// <summary> Возвращает случайный индекс неотрицательного элемента или -1, если таких нет </summary>
    private int RandomNotZero(params int[] args)
    {
        // Returns -1 when every element is negative; otherwise random draws repeat until one hits
        // a non-negative element. Example: {-1, 2} always yields index 1.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] >= 0) break;
            if (i == args.Length - 1) return -1;
        }
        while (true)
        {
            var index = UnityEngine.Random.Range(0, args.Length);
            if (args[index] >= 0) return index;
        }
    }
    /// <summary> Возвращает случайный индекс положительного числа массива или -1, если таких нет </summary>
    private static int RandomExcept(params int[] args)
    {
        var pairs = GenPairWithIndexes(args);
        // Keeps positive counts only, so a zero count drops out. Example: {0, 2, 1} yields 1 or 2
        // with equal chance.
        var newCollection = pairs.Where(x => x.Value > 0).ToArray();

        return (newCollection.Length == 0)? -1 : newCollection[UnityEngine.Random.Range(0, newCollection.Length)].Key;
    }
    /// <summary> Создает новый массив с индексами </summary>
    private static List<KeyValuePair<int, int>> GenPairWithIndexes(int[] array)
    {
        var result = new List<KeyValuePair<int, int>>();
        for (int i = 0; i < array.Length; i++)
        {
            result.Add(new KeyValuePair<int, int>(i, array[i]));
        }
        return result;
    }
    /// <summary>
    /// Gives 55 for the current table, the length of one endless sequence.
    /// </summary>
    public static int GetInfinitiveMissionLenght()
    {
        int sum = 0;
        for (int i = 0; i < infinityMissiondifficultyBlocks.Length; i++)
        {
            for (int j = 0; j < infinityMissiondifficultyBlocks[i].Length; j++)
            {
                sum += infinityMissiondifficultyBlocks[i][j];
            }
        }
        return sum;
    }
    /// <summary> Генерирует карту с бесконечной миссии (миссии где нейм = Play) </summary>
    public int[] GeneratingInfinitiveMission()
    {
        List<int> resultArray = new List<int>(100);

        // Working copies, so removing drawn blocks does not touch BlocksByDifficulty.
        List<int>[] difficultsList = new List<int>[BlocksByDifficulty.Length];
        for (int i = 0; i < BlocksByDifficulty.Length; i++)//создаем новый массив на основе имеющегося
        {
            var tempList = new List<int>(BlocksByDifficulty[i].Count);
            for (int j = 0; j < BlocksByDifficulty[i].Count; j++)
            {
                tempList.Add(BlocksByDifficulty[i][j]);
            }
            difficultsList[i] = tempList;
        }

        for (int i = 0; i < infinityMissiondifficultyBlocks.Length; i++)
        {
            // Copied so the counters can be spent without altering the shared table for later
            // calls.
            var temp = infinityMissiondifficultyBlocks[i].ToArray();//копируем по значению
            while (true)
            {
                // Picks a difficulty among those with counts left, so the block count per stage
                // stays fixed while the order inside it is random. Example: row {2,3,1,0} yields
                // six blocks.
                var index = RandomExcept(temp);
                if (index == -1) break;
                var currentList = difficultsList[index];
                var randIndex = UnityEngine.Random.Range(0, currentList.Count);
                int currBlock = currentList[randIndex];

                // Removing the drawn block prevents repeats within one run.
                currentList.RemoveAt(randIndex);
                // Flips the sign with probability one half.
                currBlock = (UnityEngine.Random.value < 0.5f) ? currBlock : -currBlock;
                resultArray.Add(currBlock);
                temp[index]--;
            }
        }
        return resultArray.ToArray();
    }
    /// <summary> Генерируется карта с определнной сложностью блоков, но стабильным от запуска, до запуска </summary>
    private int[] GeneratingDifficultyMission(Block.Difficult difficulty, int missionNum)
    {
        // Counts only blocks of the requested difficulty, so missionNum n picks the (n+1)-th such
        // block in Blocks order, the same on every launch.
        int counter = 0;
        for (int i = 0; i < Blocks.Length; i++)
        {
            GameObject mainBlock = Blocks[i];
            if (mainBlock.GetComponent<Block>().difficult == difficulty)
            {
                if (missionNum == counter) return new int[] { i };
                counter++;
            }
        }
        UnityEngine.Debug.LogError("some errors here");
        return null;
    }
    /// <summary> Генерация случайной последовательности блоков исходя из массивов новых и старых блоков миссии </summary>
    private int[] GeneratingMission(Mission mission, int biomeCase, int missionNum)
    {
        int biome = (int)GameOptions.Instance.GetBiome();
        //ну мы же тестеры - нам же надо открыть блок, узнать его поведение :)
        if (biome == 0 && missionNum == 0) return new int[] { 5 };
        
        // Biomes 3 to 6 map to difficulties 0 to 3. This return and the one above skip
        // SaveUsedBlocksIndex, so nothing is stored and every load regenerates the same result.
        if (biome > 2) return GeneratingDifficultyMission((Block.Difficult)(int)GameOptions.Instance.GetBiome() - 3, missionNum);
        
        List<int> resultArray = new List<int>(100);
        // Indexed by difficulty, as the chosen index is passed to GetBlockIndex as one, and
        // decremented in place below until every count is spent.
        int[] newBlockArray = mission.NewBlockArray();
        int[] oldBlockArray = mission.OldBlockArray();

        while (true)
        {
            int index, currBlock;
            var newIndex = RandomExcept(newBlockArray);
            var oldIndex = RandomExcept(oldBlockArray);
            // Each source gives -1 or a difficulty index; RandomNotZero picks randomly among the
            // valid ones, 0 meaning new and 1 old, and returns -1 once both are exhausted.
            int isNewOrOld = RandomNotZero(new[] { newIndex, oldIndex });

            if (isNewOrOld == -1) break;
            bool isNewBlock = (isNewOrOld == 0);
            index = isNewBlock ? newIndex : oldIndex;//новый или старый блок значит

            currBlock = GetBlockIndex(isNewBlock, index);
            string hashKey = "blk#" + currBlock;
            // GetInt returns 0 for a missing key, so a block's first use keeps its positive sign
            // and stores -1; the next use negates it and stores 0, alternating from then on.
            int ifflag = PlayerPrefs.GetInt(hashKey);
            currBlock = (ifflag == 0) ? currBlock : -currBlock;
            PlayerPrefs.SetInt(hashKey, ifflag == 0 ? -1 : 0);//если был открыт - переделываем на закрытый и наоборот
            if (isNewBlock) newBlockArray[index]--;
            else oldBlockArray[index]--;
            resultArray.Add(currBlock);
        }
        // Stores the sequence first, then persists the changed unused/used lists.
        SaveUsedBlocksIndex(biomeCase, missionNum, resultArray);
        Save();
        return resultArray.ToArray();
    }
    private int GetBlockIndex(bool isNewBlock, int difficulty)
    {
        // Falls back to the other key when the requested one is missing or its list is empty.
        int key = (isNewBlock == true) ? 0 : 1;
        if (!difficultiesDictionaries[difficulty].ContainsKey(key))
        {
            isNewBlock = !isNewBlock;
            key = (isNewBlock == true) ? 0 : 1;
        }
        var list = difficultiesDictionaries[difficulty][key];
        if (list.Count == 0)
        {
            isNewBlock = !isNewBlock;
            key = (isNewBlock == true) ? 0 : 1;
            list = difficultiesDictionaries[difficulty][key];
        }
        int result;
        if (isNewBlock)//если характеристика new то получаем случайный блок среди неиспользованных
        {
            int randIndex = UnityEngine.Random.Range(0, list.Count);
            result = list[randIndex];
            list.RemoveAt(randIndex);
            // Moves the picked block from the unused list to the used list, creating key 1 on
            // first use.
            Dictionary<int, List<int>> currentDictionary = difficultiesDictionaries[difficulty];
            if (!currentDictionary.ContainsKey(1))
            {
                currentDictionary.Add(key: 1, value: new List<int>());
            }
            currentDictionary[1].Add(result);
        }
        else
        {
            // Rotates the used list. Example: [4, 9, 2] returns 4 and leaves [9, 2, 4].
            result = list[0];
            list.RemoveAt(0);
            list.Add(result);
        }
        return result;
    }
    public GameObject GetBlock(int index)
    {
        return Blocks[index];
    }
    public void SaveUsedBlocksIndex(int biomeCase, int missionNum, List<int> usedBlocksByMission)  
    {
        // Example: biomeCase 0, missionNum 2 with [3, -7, 12] stores "3_-7_12" under "First
        // Biome_2"; the minus sign never clashes with the separator.
        string keyName = biomesMissions[biomeCase] + "_" + missionNum;

        // Each generated sequence replaces the stored one, so a regenerated mission replays its
        // new blocks.
        string usedblocksAsString = string.Join("_", usedBlocksByMission.Select(x => x.ToString()).ToArray());
        PlayerPrefs.SetString(keyName, usedblocksAsString);
    }
    public int[] LoadUsedBlocksIndex(Mission mission, int biomeCase, int missionNum)
    {
        bool ignore;
        int[] resultAsArray = LoadUsedBlocksIndex(mission, biomeCase, missionNum, out ignore);
        // Only a sequence read from storage is checked; a freshly generated one is returned as is.
        if (!ignore)
        {
            int[] roadParameters = new int[4];//каждый блок суммируется со своим типом сложности

            for (int i = 0; i < resultAsArray.Length; i++)
            {
                // Absolute value because a negative entry refers to the same prefab.
                Block.Difficult realType = Blocks[Mathf.Abs(resultAsArray[i])].GetComponent<Block>().difficult;
                roadParameters[(int)realType]++;
            }
            // Regenerates when the stored counts per difficulty no longer match the mission.
            // Example: stored easy and hard blocks give {1,0,1,0}; a mission wanting two easy
            // blocks triggers a new sequence.
            bool isGenerateMission = roadParameters[0] != mission.easyBlocksNumber ||
                                        roadParameters[1] != mission.normalBlocksNumber ||
                                        roadParameters[2] != mission.hardBlocksNumber ||
                                        roadParameters[3] != mission.extremeBlocksNumber;
            if (isGenerateMission) return GeneratingMission(mission, biomeCase, missionNum);
        }
        return resultAsArray;
    }
    public int[] LoadUsedBlocksIndex(Mission mission, int biomeCase, int missionNum, out bool isGenerated)      
    {
        string keyName = biomesMissions[biomeCase] + "_" + missionNum;
        string usedblocksValue = PlayerPrefs.GetString(keyName);

        // GetString returns an empty string for a missing key, which marks a mission never
        // generated.
        if (usedblocksValue != string.Empty)
        {
            isGenerated = false;
            char splitChar = '_';
            var strings = usedblocksValue.Split(new char[] { splitChar });
            return strings.ToList().ConvertAll(int.Parse).ToArray();
        }
        else
        {
            isGenerated = true;
            return GeneratingMission(mission, biomeCase, missionNum);
        }
    }
}
