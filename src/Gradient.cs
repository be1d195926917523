/*
 * Tints a UI graphic's mesh with a two-color gradient along the vertical or horizontal axis.
 * ModifyMesh first reads the vertex stream to find the lowest and highest coordinate on the chosen
 * axis. It then rewrites each vertex color according to where the vertex sits within that span.
 * Offset shifts the blend, because the interpolation factor is the normalized position minus
 * Offset, and Color32.Lerp clamps that factor to 0..1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{

	[SerializeField] public Type GradientType = Type.Vertical;
	[SerializeField, Range (-1.5f, 1.5f)] public float Offset;
    [SerializeField] private Color32 StartColor = Color.white;
    [SerializeField] private Color32 EndColor = Color.black;

	public enum Type
	{
		Vertical,
		Horizontal,
	}

	public override void ModifyMesh(VertexHelper helper)
	{
		// Inactive effects and empty meshes are skipped, since the bounds scan below seeds from
		// vertexList[0].
		if (!IsActive() || helper.currentVertCount == 0)
		{
			return;
		}

		List<UIVertex> vertexList = new List<UIVertex>();
		helper.GetUIVertexStream(vertexList);
		
		int vertexCount = vertexList.Count;
		switch (GradientType)
		{
			case Type.Vertical:
				float bottomPosition = vertexList[0].position.y;
				float topPosition = vertexList[0].position.y;
				float tempPosition = 0;
					
				// Vertex 0 seeds both bounds, so the scan runs from the last vertex down to index
				// 1.
				for(int i = vertexCount - 1; i >= 1; i --)
				{	
					tempPosition = vertexList[i].position.y;
					if(tempPosition > topPosition)
					{
						topPosition = tempPosition;
					}
					else if(tempPosition < bottomPosition)
					{
						bottomPosition = tempPosition;
					}
				}
				
				float inverseHeight = 1 / (topPosition - bottomPosition);
				var tempVertex = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; i++)
				{
					helper.PopulateUIVertex(ref tempVertex, i);
					// Bottom gets EndColor and top gets StartColor. Example: with bottom 0, top
					// 100 and Offset 0, a vertex at y 25 gets t 0.25. With Offset 0.25 the same
					// vertex gets t 0, which is pure EndColor.
					tempVertex.color =  Color32.Lerp(EndColor, StartColor, ((tempVertex.position.y - bottomPosition) * inverseHeight) - Offset);
					helper.SetUIVertex(tempVertex, i);
				}
				break;
			
			case Type.Horizontal:
                float leftPosition = vertexList[0].position.x;
                float rightPosition = vertexList[0].position.x;
                float tempXPosition = 0;
                    
                for(int i = vertexCount - 1; i >= 1; i --)
                {   
                    tempXPosition = vertexList[i].position.x;
                    if(tempXPosition > rightPosition)
                    {
                        rightPosition = tempXPosition;
                    }
                    else if(tempXPosition < leftPosition)
                    {
                        leftPosition = tempXPosition;
                    }
                }
                
                // Same scheme on x: the left edge blends toward EndColor and the right edge toward
                // StartColor.
                float inverseWidth = 1 / (rightPosition - leftPosition);
                var tempXVertex = new UIVertex();
                for (int i = 0; i < helper.currentVertCount; i++)
                {
                    helper.PopulateUIVertex(ref tempXVertex, i);
                    tempXVertex.color =  Color32.Lerp(EndColor, StartColor, ((tempXVertex.position.x - leftPosition) * inverseWidth) - Offset);
                    helper.SetUIVertex(tempXVertex, i);
                }
                break;
			default:
				break;
		}
	}
}
