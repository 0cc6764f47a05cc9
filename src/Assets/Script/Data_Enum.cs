/*
 * Holds global static values: a total count and the four screen edge coordinates.
 */
using UnityEngine;

public class GLOBAL_ENUM {
	public static int FUZZBALL_TOTAL = 14;

    //Screen Size. 
    public static float SCN_LEFT = -7.35f;
    public static float SCN_RIGHT = 7.2f;
    public static float SCN_TOP = 6.7f;
    public static float SCN_BOTTOM = -4.6f;
}
