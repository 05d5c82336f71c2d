/*
 * Widens the gaps between text glyphs by moving each glyph quad to the right in proportion to its
 * position in the text, then writes the moved vertices back into the mesh; _textSpacing sets the
 * extra distance added per glyph.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class ControllerTextDistance : BaseMeshEffect
{
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }
        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        int count = vh.currentIndexCount;
        UIVertex vertex;
        // Starting at 6 leaves the first glyph where it is; quad q moves by q * _textSpacing, so
        // with spacing 1 the third glyph (stream slots 12 to 17) moves 2 units.
        for (int i = 6; i < count; i++)
        {
            vertex = vertexList[i];
            vertex.position += new Vector3(_textSpacing * (i / 6), 0, 0);
            vertexList[i] = vertex;
            if (i % 6 <= 2)
            {
                // The stream holds six vertices per quad (two triangles) while the mesh holds
                // four, so slots 0 to 2 map to mesh vertices 0 to 2 and slot 4 maps to vertex 3;
                // slots 3 and 5 repeat vertices already written. For i = 10: 1 * 4 + 4 - 1 = 7.
                vh.SetUIVertex(vertex, i / 6 * 4 + i % 6);
            }
            if (i % 6 == 4)
            {
                vh.SetUIVertex(vertex, i / 6 * 4 + i % 6 - 1);
            }
        }
    }

    public float _textSpacing = 1;
}
