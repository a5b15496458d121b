/*
 * ECS component for movement: a speed, the previous board point, and target and destination point
 * lists that the constructor creates empty.
 */
using ECS;
using System.Collections.Generic;

public class Velocity : Component<Velocity> {
    public Velocity() {
        TargetPoints = new List<Point>();
        DestPoints = new List<Point>();
    }

    public float Speed {
        get; set;
    }

    public Point PrevPosition {
        get; set;
    }

    public List<Point> TargetPoints { get; set; }
    public List<Point> DestPoints { get; set; }

    protected override void Clone(Velocity source) {
    }
}
