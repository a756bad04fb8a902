// Stand-in of the Vectrosity library (asset store): a line keeps its points and its state; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        public static Camera camera3D;

        public string name;
        public Vector3[] points3;
        public Texture texture;
        public float lineWidth;
        public Color color = Color.white;
        public RectTransform rectTransform = new RectTransform();
        public bool active = true;

        public VectorLine(string name, Vector3[] points, Texture texture, float width)
        {
            this.name = name;
            points3 = points;
            this.texture = texture;
            lineWidth = width;
        }

        public static void SetCamera3D(Camera camera)
        {
            camera3D = camera;
        }

        public void Resize(int newCount)
        {
            System.Array.Resize(ref points3, newCount);
        }

        // the points are kept as they are: nothing is drawn
        public void Draw3D()
        {
        }
    }
}
