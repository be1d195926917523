// Stand-in for Unity UI's VertexHelper: a UI mesh's vertices.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        List<UIVertex> vertices;

        public VertexHelper(List<UIVertex> vertices)
        {
            this.vertices = vertices;
        }

        public int currentVertCount
        {
            get { return vertices.Count; }
        }

        /// <summary>
        /// Each vertex appears once here, while Unity's stream repeats vertices for every triangle.
        /// </summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(vertices);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            vertices[i] = vertex;
        }
    }
}
