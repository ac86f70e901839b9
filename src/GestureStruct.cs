/*
 * Serializable record of one wave gesture, its value and parallel option arrays.
 */
using UnityEngine;

[System.Serializable]
public class GestureStruct {
	public WaveGesture gesture;
	public float value;
	public GestureOption [] option = new GestureOption[0];
	public float [] optionVal = new float[0];
}
