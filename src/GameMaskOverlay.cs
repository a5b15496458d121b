/*
 * Dims the view of one camera with a semi-transparent mask and cuts oval holes in it to expose
 * world positions. Initialize must run before any other method, since each one calls the
 * MaskOverlay it creates.
 */
using UnityEngine;
using Synetro;

public class GameMaskOverlay
{
    private Camera camera;
    private LevelSimulation levelSimulation;
    private MaskOverlay overlay;

    public GameMaskOverlay()
    {
    }

    public void Initialize(Camera camera, LevelSimulation levelSimulation)
    {
        this.camera = camera;
        this.levelSimulation = levelSimulation;

        overlay = new MaskOverlay();
        overlay.Initialize();
        // Unity renders cameras with higher depth later, so this offset places the mask over that
        // camera's image.
        overlay.Depth = camera.depth + 0.05f;
        overlay.Alpha = 0.75f;
    }

    public void Destroy()
    {
        overlay.Destroy();
    }

    public void Clear()
    {
        overlay.Clear();
    }

    public void Enable()
    {
        overlay.Enable(null);
    }

    public void Disable()
    {
        overlay.Disable(null);
    }

    public void RemoveAllCutouts()
    {
        overlay.RemoveAllCutoutsFromLayer(null);
    }

    public void HighlightLocation(Point location)
    {
        MaskOverlayCutout cutout = overlay.AddCutout(null);
        cutout.Camera = camera;
        cutout.WorldSize = new Vector2(150.0f, 150.0f);
        // The hole is centred 15 units above the location's world position, not on it.
        cutout.WorldPosition = levelSimulation.WorldPositionFromLocation(location) + new Vector3(0.0f, 15.0f, 0.0f);
        cutout.Oval = true;
    }

    public MaskOverlayCutout CreateCutout(Vector2 size)
    {
        MaskOverlayCutout cutout = overlay.AddCutout(null);
        cutout.Camera = camera;
        cutout.WorldSize = size;
        cutout.Oval = true;
        // The caller must set WorldPosition and keep this cutout to pass to RemoveCutout later.
        return cutout;
    }

    public void RemoveCutout(MaskOverlayCutout cutout)
    {
        overlay.RemoveCutout(cutout);
    }
}
