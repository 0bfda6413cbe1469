/*
 * Serializable roles numbered 0 to 6 in declaration order.
 */
using System;
	[Serializable]
	public enum DPerson {Commander, Helper, HelperBad, HelperGood, Brain, Gate, Frend}
