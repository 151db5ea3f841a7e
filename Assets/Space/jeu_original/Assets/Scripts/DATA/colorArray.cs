/*
 * Serializable record pairing a name with an array of colors.
 */
using System;
using UnityEngine;
using MUFC;

[System.Serializable]
public class colorArray {
	public string name;
	public Color[] colorArrayValue;
	
	public colorArray(){}
}
