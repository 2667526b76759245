/*
 * Static helpers rotate a point about a pivot, turn a fraction into a whole-number percentage
 * string, and parse six hex digits into an opaque color. The Start and Update hooks are empty.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUtils : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    #region UTILS
    public static Vector3 RotateAroundPoint(Vector3 point, Vector3 pivot, Quaternion angle)
    {
        // Shifts the point so the pivot is at the origin, rotates it, then shifts it back.
        return angle * (point - pivot) + pivot;
    }

    public static string AsPerc(float val, bool addPercentSign = false)
    {
        // The cast truncates toward zero: 0.456 becomes 45.6, then 45, giving "45" or "45%".
        return ((int)(val * 100)) + (addPercentSign ? "%" : string.Empty);
    }

    public static Color HexToColor(string hex)
    {
        if (hex == null)
            return Color.white;

        // Characters 0-1, 2-3 and 4-5 are read as red, green and blue with no leading '#'. For
        // example, "FF8000" gives 255,128,0, with alpha fixed at 255.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    #endregion
}
