using UnityEngine;
using System;
using System.Text;
using System.Linq;


public class Func : MonoBehaviour {

	public static GameObject FindChild(GameObject pRoot, string pName) {
		return pRoot.transform.Find(pName).gameObject;
	}

    /// <summary>
    /// GetComponentsInChildren includes the root itself but, by default, skips inactive children.
    /// </summary>
    public static void SetLayerRecursively(Transform  obj, int aLayer)
    {
        foreach (Transform trans in obj.GetComponentsInChildren<Transform >())
        {
            trans.gameObject.layer=aLayer;
        }
    }
    
    public static void SetLayerRecursively(GameObject  obj, int aLayer)
    {
        foreach (Transform trans in obj.GetComponentsInChildren<Transform >())
        {
            trans.gameObject.layer=aLayer;
        }
    }
    // break text to same sized lines

    public static string BreakText(string txt, int lineLength)
    {
        // string builder to hold the result text
        StringBuilder result = new StringBuilder();

        // normalize line returns (count paragraph)
        txt = txt.Replace("\r\n", "\n");
        // After this only '\n' marks a paragraph break.
        txt = txt.Replace("\r", "\n");

        // trim space in front and back

        txt = txt.Trim();

        // loop trough remove sequence of space or space return while appending string if exceeding line length



        int start = 0; // start from front

        // Index of the last character in the first window. For lineLength 10 on a 25-character
        // text this is 9.
        int end = Mathf.Min(lineLength, txt.Length) - 1; // find the front of the line limited by the left over length of the text 


        int count = 0;

        bool done = false;

        // too short, return as is
        if (end <= start)
        {

            // Text of one character, or a lineLength of 1 or less, comes back trimmed but
            // unwrapped.
            return txt;

        }



        while (!done)
        {
            // the next paragraph inside the line 
            int endPara = -1;
            // A newline inside the window ends the line there. It is copied along with the text
            // and the next window starts after it.
            if ((endPara = txt.IndexOf('\n', start)) >= 0 && endPara < end)
            {


                // append that and don't do anything else
                result.Append(txt.Substring(start, (endPara - start) + 1));

                start = endPara + 1;
                // redefine what is the next slice
                end = Mathf.Min(lineLength + start, txt.Length) - 1;

                // search inside
                endPara = txt.IndexOf('\n', start);


                continue;

            }

            // try and find the last space backing up (a window of the text's last character alone
            // reaches the end-of-text case below)


            for (int i = end; i >= start; i -= 2, i++)
            {

                // at a space after some text: remove any initial space and append the rest as a line
                if (Char.IsWhiteSpace(txt, i) && txt.Substring(start, i - start).Trim().Length > 0)
                {

                    // Leading whitespace of the new line is skipped, including the space the
                    // previous line broke at.
                    for (; Char.IsWhiteSpace(txt, start); ++start)
                        ;
                    // once they are gone we are at a substring which is the "line"


                    result.AppendLine(txt.Substring(start, i - start)); // add a CRLF



                    // Start points at the breaking space, which the next pass skips.
                    start = i;

                    break;
                }
                else if (i == txt.Length - 1)
                {

                    // The window reached the end of the text without a space, so the rest becomes
                    // the last line.
                    for (; Char.IsWhiteSpace(txt, start); ++start)
                        ;
                    result.AppendLine(txt.Substring(start));
                    done = true;
                    break;
                }
                else if (i == start + 1)
                {

                    // No space in the window ends a word: the word is longer than the line, so it
                    // is cut at the window's end and the next window starts right after it.
                    for (; start < end && Char.IsWhiteSpace(txt, start); ++start)
                        ;
                    result.AppendLine(txt.Substring(start, end - start + 1));
                    start = end + 1;
                    break;
                }
            }

            // redefine what is the next slice
            end = Mathf.Min(lineLength + start, txt.Length) - 1;

        }



        return result.ToString();
    }

    public static string StripExtension(string path)
    {
        int index;
        // Only the last dot counts, so "a.b.c" becomes "a.b". A path with no dot is returned
        // unchanged.
        if ((index = path.LastIndexOf('.')) == -1)
        {
            return path;
        }

        return path.Substring(0, index);
    }

}
