/*
 * Rebuilds, every frame and in edit mode too, a mesh of textured quads ("piles") laid along a
 * spline through nodesRoot's children. The piles grow in as animationProgress rises, and
 * actorPivot is moved and scaled along the same spline. Update creates the mesh if needed, then
 * UpdateSpline refreshes the nodes before UpdateMesh evaluates the spline. The order matters,
 * because UpdateMesh evaluates the spline. Seeding the random generator the same way each frame
 * keeps each pile's tile choice stable.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SplinePiles : MonoBehaviour {
    public float pilePerDistance = 1;
    public Transform nodesRoot;
    public AnimationCurve scaleCurve;
    public AnimationCurve distanceScaleCurve;
    public int randomSeed;
    public int tileImagesAcross = 3;
    public Vector2 quadSize;
    public Vector2 quadOffset;
    public float overlap = 1;

    public float animationProgress;

    public Transform actorPivot;

    MeshFilter meshFilter;

    Mesh mesh;

    MeshBuilder meshBuilder;

    Spline3 spline;

    List<Transform> transforms;

    void Update()
    {
        if(mesh == null)
        {
            meshFilter = GetComponent<MeshFilter>();
            mesh = new Mesh();
            meshFilter.sharedMesh = mesh;
        }
        UpdateSpline();
        UpdateMesh();
    }

    // Edit mode runs too, where Destroy is not allowed; the next Update makes a new mesh.
    void OnDisable()
    {
        DestroyImmediate(mesh);
    }

    void UpdateSpline()
    {
        if (spline == null)
        {
            spline = new Spline3();
        }

        if (transforms == null)
        {
            transforms = new List<Transform>();
        }

        nodesRoot.GetComponentsInChildren<Transform>(transforms);
        // Index 0 is nodesRoot itself. Only active children become nodes, and actorPivot and its
        // children are excluded.
        transforms.RemoveAt(0);
        transforms.RemoveAll(t => t.IsChildOf(actorPivot));
        spline.Nodes.Clear();

        for (int i = 0; i < transforms.Count; i++)
        {
            spline.Nodes.Add(transforms[i].localPosition);
        }
        spline.MakeDirty();
    }

    void UpdateMesh()
    {
        if(meshBuilder == null)
        {
            meshBuilder = new MeshBuilder();
        }

        // Re-seeding on every rebuild makes the random tile sequence repeat exactly from frame to
        // frame.
        System.Random random = new System.Random(randomSeed);
        mesh.Clear();
        meshBuilder.Clear();
        spline.CalculateSpline();
        // Sets pile density; for example, RealLength 5.5 with pilePerDistance 1 gives 6 piles, and
        // step splits FullLength into that many parts.
        int pileCount = Mathf.CeilToInt(spline.RealLength / pilePerDistance);
        
        float step = spline.FullLength / pileCount;
        float uvStep = 1/(float)tileImagesAcross;
        float stepScale = 1 / (float)pileCount;
        
        for (int i = 0; i < pileCount; i++)
        {
            float length = i * step;
            // Piles are placed from the spline's end backward, so i = 0 sits at FullLength.
            Vector3 pos = spline.Evaluate(spline.FullLength - length);
            // With 4 piles, progress is 1, 0.75, 0.5 and 0.25, so piles near the spline's start
            // have lower progress and appear first.
            float progress = 1-(i / (float)pileCount);
            // Each pile grows from 0 to 1 over a window of stepScale * overlap after
            // animationProgress passes its progress. With 4 piles and overlap 1, the pile at 0.5
            // starts at 0.5 and is full at 0.75.
            float scl = Mathf.Clamp01((animationProgress - progress) / (stepScale*overlap));
            scl = scaleCurve.Evaluate(scl);
            scl *= distanceScaleCurve.Evaluate(progress);
            Matrix4x4 matrix = Matrix4x4.TRS(pos, Quaternion.identity, Vector3.one * scl);
            // The offset is applied after scaling, so it shrinks and grows with the pile.
            matrix *= Matrix4x4.Translate(quadOffset);
            // Picks one column of the atlas; with 3 tiles across, the UV x starts at 0, 1/3 or
            // 2/3, each 1/3 wide.
            meshBuilder.AddQuad(ref matrix, quadSize, new Rect(random.Next(0,tileImagesAcross)*uvStep,0,uvStep,1), Color.white, false);
        }

        // Puts the actor two steps behind the growth point, converted from this object's local
        // space to world space.
        actorPivot.position = transform.TransformPoint(spline.Evaluate(spline.FullLength * animationProgress - step * 2));
        actorPivot.localScale = Vector3.one * distanceScaleCurve.Evaluate( animationProgress);

        meshBuilder.ApplyToMesh(mesh);
    }


}
