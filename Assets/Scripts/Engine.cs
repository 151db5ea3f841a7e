/// <summary>
/// Loads level data from binary assets Levels\Pack1, Levels\Pack2 and so on, and maps a global
/// level index onto those packs. Initialize builds a GameContent, which reads packs in order until
/// one reads as empty. Each pack is a level count followed by that many serialized levels.
/// GetLevel, GetPack and GetLevelNumber then walk the packs, subtracting each pack's size from the
/// index. The static content must be initialized before any lookup.
/// </summary>
public sealed class Engine
{
    public static GameContent content;
    public static int totalLevel;

	#region Game initialization
    public static void Initialize()
    {
        content = new GameContent();
    }
    #endregion

	#region Levels and Pack aceess

    public static Level GetLevel(Game pGame, int pLevelIndex)
    {
        // With packs of 5 and 4 levels, global index 7 skips pack 0 and becomes 2, giving pack 1,
        // level 2; an index past the last pack returns null.
        for (int i = 0; i < content.Count; i++)
        {
            if (content[i].Count > pLevelIndex)
                return GetLevel(pGame, i, pLevelIndex);
            pLevelIndex -= content[i].Count;
        }

        return null;
    }

    private static Level GetLevel(Game pGame, int pPackIndex, int pLevelIndex)
    {
        // Builds a new Level from the pack entry and records the pack position as numOfPack.
        Engine.GameLevel content = Engine.content[pPackIndex][pLevelIndex];
        return new Level
        {
            width = content.width,
            heigth = content.heigth,
            typeMode = content.typeMode,
            index = content.index,
            numOfPack = pPackIndex,
            map = content.map,
            solution = content.solution,
            countPackTotalLvl = content.countPackTotalLvl,
        };
    }

    public static int GetPack(Game pGame, int pLevelIndex)
    {
        for (int i = 0; i < content.Count; i++)
        {
            if (content[i].Count > pLevelIndex)
                return i;
            pLevelIndex -= content[i].Count;
        }

        // Returns -1 when the index lies beyond all packs.
        return -1;
    }

    public static int GetLevelNumber(Game pGame, int pLevelIndex)
    {
        for (int i = 0; i < content.Count; i++)
        {
            // Returns the 0-based index within its pack: global 7 gives 2 in the example above.
            if (content[i].Count > pLevelIndex)
                return pLevelIndex;
            pLevelIndex -= content[i].Count;
        }

        return -1;
    }
    #endregion


	#region Engine elements

    public sealed class GameMove
    {
		public GameLevel level;
        public int index;
        public int x;
        public int y;
        public int direction;

        /// <summary>
        /// Reads two shorts and then a byte, in that order; level and index are not set here.
        /// </summary>
        public GameMove(ByteStreamReader pStream)
        {
            this.x = pStream.ReadShort();
            this.y = pStream.ReadShort();
            this.direction = pStream.ReadByte();
        }
    };

    public sealed class GameLevel
    {
        public int index;
        public GamePack pack;
        public int[][] map;
        public int[][] solution;
        public int width;
        public int heigth;
        public int countPackTotalLvl;
        public int typeMode;
        public int numOfPack;
   
        /// <summary>
        /// Stream layout: mode, width, then for each column its height followed by that many
        /// interleaved map and solution values. heigth ends up as the last column's height, and
        /// countPackTotalLvl is set afterwards by GamePack.
        /// </summary>
        public GameLevel(ByteStreamReader pStream, int CountLvlTotal)
        {
            this.typeMode = pStream.ReadInt();
            this.width = pStream.ReadInt();
            this.map = new int[width][];
            this.solution = new int[width][];
         

            for (int j = 0; j < width; j++)
            {
                this.heigth = pStream.ReadInt();
                this.map[j] = new int[heigth];
                this.solution[j] = new int[heigth];
                for (int k = 0; k < heigth; k++)
                {
                    this.map[j][k] = pStream.ReadInt();
                    this.solution[j][k] = pStream.ReadInt();
                }
            }
        }
    };

    public sealed class GamePack
    {
        public GameContent content;
        public int index;
        public GameLevel[] levels;
        public string assetName;

        public int Count
        {
            get { return levels.Length; }
        }

        public GameLevel this[int i]
        {
            get
            {
                return levels[i];
            }
        }

        public GamePack(ByteStreamReader pStream)
        {   
			// Levels are read back to back from one stream, so each GameLevel must consume exactly
			// its own bytes.
			int lengthOfRead = pStream.ReadInt();
			this.levels = new GameLevel[lengthOfRead];
            for (int i = 0; i < lengthOfRead; i++)
            {
                GameLevel level = new GameLevel(pStream, lengthOfRead);
                level.pack = this;
                level.index = i;
				level.countPackTotalLvl = lengthOfRead;
                this.levels[i] = level;
            }
        }
    };

    public sealed class GameContent
    {
        public GamePack[] packs;
        public int maxLevels;
        public int totalLevel;

        public int Count
        {
            get { return packs.Length; }
        }

        public GamePack this[int i]
        {
            get
            {
                return packs[i];
            }
        }

        public GameContent()
        {
            totalLevel=0;
            var packList = new System.Collections.Generic.List<GamePack>();
            int index = 0;
            // Stops at the first asset whose reader reports size 0, so a gap in pack numbering
            // ends loading.
            for (; ; )
            {
                var pack = LoadPack(index, "Pack" + (index + 1));
                if (pack == null)
                    break;
                packList.Add(pack);
                ++index;
            }

            packs = packList.ToArray();

            maxLevels = 0;
            // totalLevel sums the levels of all packs and maxLevels keeps the largest pack; these
            // are instance fields, separate from the static Engine.totalLevel.
            for (int k = 0; k < packs.Length; k++)
            {
				totalLevel += packs[k].Count;
                if (packs[k].Count > maxLevels)
                    maxLevels = packs[k].Count;
            }
        }

        private GamePack LoadPack(int pIndex, string pAsset)
        {            
            string path = "Levels\\" + pAsset ;
            ByteStreamReader reader = new ByteStreamReader(path);
            if (reader.Size == 0)
                return null;
            return new GamePack(reader)
            {
                index = pIndex,
                content = this,
                assetName = path
            };
        }
    };
    #endregion
}
