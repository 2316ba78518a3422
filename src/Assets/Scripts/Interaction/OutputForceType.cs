/*
 * Three force curve kinds; serialized fields store these explicit integers, not names.
 */
using System;

[Serializable]
public enum OutputForceType {
	Linear = 0,
	Cubic = 1,
	Exponential = 2,
}
