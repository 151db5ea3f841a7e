/*
 * Serializable description of one level: grid width and heigth, its index and pack, a pack total,
 * mode, difficulty, and jagged map and solution grids.
 */
using UnityEngine;

[System.Serializable]
public class Level {
    public int width;
    public int heigth;
    public int index;
    public int numOfPack;
    public int countPackTotalLvl;
    public int typeMode;
    public int diff;
    public int[][] map;
    public int[][] solution;
}
