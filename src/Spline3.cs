/*
 * Builds a cubic Bezier spline through a list of 3D nodes, one curve per neighbouring node pair
 * plus a closing curve when cyclic, and evaluates points on it by distance. Curves are rebuilt
 * lazily. MakeDirty sets a flag and raises WasMadeDirty, and the next Evaluate or EvaluateWithInfo
 * runs CalculateSpline, which also samples an approximate true length. Positions are measured in
 * straight chord distance between nodes, so equal position steps do not give equal distances along
 * the curve. CalculateSegments separately caches a polyline of sampled points, which
 * GetLinearPosition interpolates, and it must run before GetLinearPosition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spline3 {
	[Serializable]
	public class Curve {
		[SerializeField]
		public Vector3 Start;
		[SerializeField]
		public Vector3 StartTangent;
		[SerializeField]
		public Vector3 End;
		[SerializeField]
		public Vector3 EndTangent;
		[SerializeField]
		public float Length;
	}
	public delegate void DirtyHandler(Spline3 spline);

	public List<Vector3> Nodes = new List<Vector3>();
	public bool Cyclic = false;
	/// <summary>
	/// Starts true so that the first evaluation builds the curves; edits to Nodes or Cyclic are not
	/// tracked, so callers must call MakeDirty after changing them.
	/// </summary>
	private bool isDirty = true;

	[SerializeField]
	public List<Curve> curves;
	[SerializeField]
	private float fullLength;
	/// <summary>
	/// Polyline approximation of the length along the curves themselves, set by
	/// CalculateRealLength.
	/// </summary>
	private float realLength;

	public void MakeDirty() {
		isDirty = true;
		if (WasMadeDirty != null)
			WasMadeDirty(this);
	}

	public event DirtyHandler WasMadeDirty;

	public float FullLength {
		get { return fullLength; }
	}

	public float RealLength {
		get { return realLength; }
	}

	private List<Segment> segments;

	private float segmentsLength;

	public float SegmentsLength {
		get { return segmentsLength; }
	}

	/// <summary>
	/// Reads fullLength before evaluating anything, so the spline should already be calculated or
	/// the steps use a stale length. With fullLength 10 and 4 segments, samples are taken at 0,
	/// 2.5, 5, 7.5 and 10, and segmentsLength sums the straight distances between them.
	/// </summary>
	public void CalculateSegments(int segmentsCount) {
		var segmentLength = fullLength / segmentsCount;
		segments = new List<Segment>();
		segmentsLength = 0;
		float localPosition = 0;
		for (int i = 0; i < segmentsCount; i++) {
			var segment = new Segment(Evaluate(localPosition),
				Evaluate(localPosition + segmentLength), localPosition, localPosition + segmentLength);
			segmentsLength += segment.length;
			segments.Add(segment);
			localPosition += segmentLength;
		}
	}

	/// <summary>
	/// The position here is measured along the segments' own lengths (SegmentsLength), not along
	/// FullLength.
	/// </summary>
	public Vector3 GetLinearPosition(float position) {
		float amount;
		var segment = FindSegment(position, out amount);
		return Vector3.Lerp(segment.from, segment.to, amount);
	}

	/// <summary>
	/// Negative positions clamp to the start of the first segment and positions at or past
	/// segmentsLength clamp to the end of the last. Otherwise it walks cumulative lengths: with
	/// lengths 3 and 4, position 5 falls in the second segment at amount (5 - 3) / 4 = 0.5.
	/// </summary>
	private Segment FindSegment(float position, out float amount) {
		if (position < 0) {
			amount = 0;
			return segments[0];
		}
		if (position >= segmentsLength) {
			var segment = segments[segments.Count - 1];
			amount = 1;
			return segment;
		}

		amount = 0;
		float localPosition = 0;

		for (int i = 0; i < segments.Count; i++) {
			var segmentLength = segments[i].length;
			if (position < localPosition + segmentLength) {
				amount = (position - localPosition)/segmentLength;
				return segments[i];
			}
			localPosition += segmentLength;
		}

		return segments[0];
	}

	/// <summary>
	/// Straight piece between two sampled points; start and end hold the spline positions those
	/// points were sampled at.
	/// </summary>
	private class Segment {
		public Vector3 from;
		public Vector3 to;
		public float start;
		public float end;
		public float length;

		public Segment(Vector3 from, Vector3 to, float start, float end) {
			this.from = from;
			this.to = to;
			var difference = from - to;
			this.length = difference.magnitude;
			this.start = start;
			this.end = end;
		}
	}

	/// <summary>
	/// Wraps an index into the node range, so -1 becomes the last node and Count becomes 0; only
	/// the cyclic branch uses it.
	/// </summary>
	private int GetIndex(int i) {
		while (i < 0)
			i += Nodes.Count;
		return i%Nodes.Count;
	}

	public void CalculateSpline() {
		if (!isDirty) return;
		isDirty = false;

		// An open spline of n nodes has n - 1 curves and a closed one has n, the last joining the
		// final node back to the first. With fewer than two nodes on an open spline no curves are
		// built, and Evaluate returns zero.
		var curveCount = Cyclic ? Nodes.Count : Nodes.Count - 1;

		curves = new List<Curve>();
		for (int i = 0; i < curveCount; i++)
			curves.Add(new Curve());

		fullLength = 0;

		if (!Cyclic) {
			for (int i = 0; i < curveCount; i++) {
				var nodeFrom = Nodes[i];
				var nodeTo = Nodes[i + 1];
				var difference = nodeTo - nodeFrom;
				var curve = curves[i];
				curve.Length = difference.magnitude;
				curve.Start = nodeFrom;
				curve.End = nodeTo;
				fullLength += curve.Length;
				// The first curve of an open spline puts its control point a third of the way
				// along the chord, so the curve leaves the first node heading straight at the
				// second.
				if (i == 0)
					curve.StartTangent = curve.Start + difference*0.33333334f;
				else {
					// Interior start tangents follow the bisector of the incoming and outgoing
					// directions, scaled to a third of this curve's chord. The previous curve's
					// end tangent points the opposite way along the same line, so neighbouring
					// curves meet smoothly at the node.
					var prevDifference = Nodes[i] - Nodes[i - 1];
					curve.StartTangent = curve.Start +
					                     (prevDifference.normalized + difference.normalized).normalized*
					                     curve.Length*0.33333334f;
				}
				// Index Nodes.Count - 2 is the last curve, whose end control point mirrors the
				// first curve's rule.
				if (i == Nodes.Count - 2)
					curve.EndTangent = curve.End - difference*0.33333334f;
				else {
					var nextDifference = Nodes[i + 1] - Nodes[i + 2];
					curve.EndTangent = curve.End +
					                   (nextDifference.normalized + -difference.normalized).normalized*curve.Length*
					                   0.33333334f;
				}
			}
		} else {
			for (int i = 0; i < curveCount; i++) {
				var nodeFrom = Nodes[i];
				var nodeTo = Nodes[GetIndex(i + 1)];
				var difference = nodeTo - nodeFrom;
				var curve = curves[i];
				curve.Length = difference.magnitude;
				curve.Start = nodeFrom;
				curve.End = nodeTo;
				fullLength += curve.Length;
				// On a closed spline every node is interior; GetIndex wraps the neighbours, so
				// curve 0 uses the last node as its predecessor.
				var prevDifference = Nodes[i] - Nodes[GetIndex(i - 1)];
				curve.StartTangent = curve.Start +
				                     (prevDifference.normalized + difference.normalized).normalized*curve.Length*0.33333334f;
				var nextDifference = Nodes[GetIndex(i + 1)] - Nodes[GetIndex(i + 2)];
				curve.EndTangent = curve.End +
				                   (nextDifference.normalized + -difference.normalized).normalized*curve.Length*0.33333334f;
			}
		}

		// The dirty flag was cleared before this call, so the Evaluate calls inside it reuse the
		// new curves instead of rebuilding them again.
		CalculateRealLength(60);
	}

	/// <summary>
	/// Uses the same clamped cumulative walk as FindSegment over the curve chord lengths, and also
	/// reports the index. A zero-length curve from duplicate nodes is skipped by the strict
	/// comparison, so it never divides by zero.
	/// </summary>
	private Curve FindCurve(float position, out float amount, out int curveIndex) {
		if (position < 0) {
			amount = 0;
			curveIndex = 0;
			return curves[0];
		}
		if (position >= fullLength) {
			var curve = curves[curves.Count - 1];
			amount = 1;
			curveIndex = curves.Count - 1;
			return curve;
		}

		amount = 0;
		float localPosition = 0;

		for (int i = 0; i < curves.Count; i++) {
			var curveLength = curves[i].Length;
			if (position < localPosition + curveLength) {
				amount = (position - localPosition)/curveLength;
				curveIndex = i;
				return curves[i];
			}
			localPosition += curveLength;
		}

		curveIndex = 0;
		return curves[0];
	}

	/// <summary>
	/// Result of EvaluateWithInfo: the point, the curve it lies on, that curve's index and the
	/// 0-to-1 parameter within it; it stays at default values when there are no curves.
	/// </summary>
	public struct SplineInfo {
		public Vector3 position;
		public Curve curve;
		public int curveIndex;
		public float alpha;
	}

	public Vector3 Evaluate(float position) {
		CalculateSpline();
		if (curves == null || curves.Count < 1) return Vector3.zero;
		float amount;
		int curveIndex;
		var curve = FindCurve(position, out amount, out curveIndex);
		return new Vector3(
			Inter(amount, curve.Start.x, curve.End.x, curve.StartTangent.x, curve.EndTangent.x),
			Inter(amount, curve.Start.y, curve.End.y, curve.StartTangent.y, curve.EndTangent.y),
			Inter(amount, curve.Start.z, curve.End.z, curve.StartTangent.z, curve.EndTangent.z));
	}

	public SplineInfo EvaluateWithInfo(float position) {
		CalculateSpline();
		var result = new SplineInfo();
		if (curves == null || curves.Count < 1) return result;
		float amount;
		int curveIndex;
		var curve = FindCurve(position, out amount, out curveIndex);
		result.alpha = amount;
		result.curve = curve;
		result.curveIndex = curveIndex;
		result.position = new Vector3(
			Inter(amount, curve.Start.x, curve.End.x, curve.StartTangent.x, curve.EndTangent.x),
			Inter(amount, curve.Start.y, curve.End.y, curve.StartTangent.y, curve.EndTangent.y),
			Inter(amount, curve.Start.z, curve.End.z, curve.StartTangent.z, curve.EndTangent.z));
		return result;
	}

	/// <summary>
	/// Cubic Bernstein form of one coordinate, with the tangents as control points: mu 0 gives x0,
	/// mu 1 gives x1, and mu 0.5 gives (x0 + 3·t0 + 3·t1 + x1) / 8.
	/// </summary>
	private float Inter(float mu, float x0, float x1, float tangent0, float tangent1) {
		return
			x0*(1f - mu)*(1f - mu)*(1f - mu) + 3*tangent0*((1 - mu)*(1 - mu))*mu + 3*tangent1*(1 - mu)*mu*mu +
			x1*(mu*mu*mu);
	}

	/// <summary>
	/// Sums straight distances between points spaced fullLength / (precision - 1) apart. With
	/// precision 60 the loop runs 60 times, but the last step evaluates past fullLength, which
	/// clamps to the end, so it adds nothing.
	/// </summary>
	private void CalculateRealLength(int precision) {
		var prev = Evaluate(0);
		float step = fullLength/(precision - 1);
		realLength = 0;
		for (int i = 0; i < precision; i++) {
			float position = i*step;
			var next = Evaluate(position + step);
			var delta = prev - next;
			realLength += delta.magnitude;
			prev = next;
		}
	}
}
