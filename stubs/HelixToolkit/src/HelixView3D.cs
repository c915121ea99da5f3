// A small replacement for the HelixToolkit library (not served by the package registry), with only
// the members AutoLoL calls.
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit
{
    /// <summary>
    /// A 3D view with a perspective camera and light; the models are its child visuals.
    /// </summary>
    public class HelixView3D : Viewport3D
    {
        private readonly PerspectiveCamera _camera = new PerspectiveCamera() { FieldOfView = 45 };

        public HelixView3D()
        {
            Camera = _camera;

            var lights = new Model3DGroup();
            lights.Children.Add(new AmbientLight(Color.FromRgb(64, 64, 64)));
            lights.Children.Add(new DirectionalLight(Colors.White, new Vector3D(-1, -1, -1)));
            Children.Add(new ModelVisual3D() { Content = lights });
        }

        /// <summary>
        /// Places the camera in front of the models, far enough away to show all of them (lights
        /// have no bounds).
        /// </summary>
        public void ZoomToFit()
        {
            var bounds = Rect3D.Empty;
            foreach (var visual in Children.OfType<ModelVisual3D>().Where(v => v.Content != null))
            {
                bounds.Union(visual.Content.Bounds);
            }

            if (bounds.IsEmpty)
            {
                return;
            }

            var center = new Point3D(bounds.X + bounds.SizeX / 2, bounds.Y + bounds.SizeY / 2, bounds.Z + bounds.SizeZ / 2);
            var radius = new Vector3D(bounds.SizeX, bounds.SizeY, bounds.SizeZ).Length / 2;
            var distance = radius / Math.Sin(_camera.FieldOfView / 2 * Math.PI / 180);

            _camera.Position = center + new Vector3D(0, 0, distance);
            _camera.LookDirection = new Vector3D(0, 0, -distance);
            _camera.UpDirection = new Vector3D(0, 1, 0);
        }
    }
}
