    /*
     * A UI Graphic that generates no geometry: each mesh-population override clears its output, so
     * it draws nothing while remaining a Graphic.
     */
    namespace CustomTools
    {
        /// <summary>
        /// This is an empty graphic.
        /// </summary>
        public class EmptyGraphic : UnityEngine.UI.Graphic
        {
			protected override void OnFillVBO(System.Collections.Generic.List<UnityEngine.UIVertex> vbo){}

			protected override void OnPopulateMesh(UnityEngine.Mesh m)
			{
				m.Clear(false);
			}

			protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper vh)
			{
				vh.Clear();
			}
        }
    }
