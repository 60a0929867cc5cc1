/*
 * Picks one cell of an 8 by 8 flag atlas; for example, index 10 gives column 2, row 1 and offset
 * (0.25, -0.125).
 */
using UnityEngine;

public class H_Flag : MonoBehaviour
{
    // флаги - в одной текстуре, 8 × 8
    public void SetFlag(int index)
    {
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2((index % 8) * 0.125f, -(index / 8) * 0.125f));
    }
}
