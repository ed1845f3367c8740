/*
 * Links two doors with a curved, noise-bent path and a mesh around it. init stores the doors,
 * hands each door this tunnel, copies their positions and reversed normals, and calls generate.
 * generate fixes the four end points of the core spline and places the main spline's control
 * points from noisy samples of it. It then pins both ends to the doors, measures the result and
 * rebuilds the tube. firstGen stops curves from being added again on a later generate.
 */
using UnityEngine;

public class Tunnel : MonoBehaviour {
	public Room r1;
	public Room r2;
	public Transform pos1;
	public Vector3 normal1;
	public Transform pos2;
	public Vector3 normal2;
	
	public BezierSpline coreSpline;

	public BezierSpline spline;
	public LineRenderer line;
	
	private Vector3 door1Point;
	private Vector3 door2Point;
	private Vector3 door1NormalPoint;
	private Vector3 door2NormalPoint;
	public Door door1;
	public Door door2;
	float length;
	public ProceduralCylinder tube;
	public float noiseModifierMult = 1.0f;
	public float distancePerCurve = 10.0f;
	public float normalMultiplier = 5.0f;
	bool firstGen = true;

	private void generate() {
		// Each end starts one unit out from its door along the normal, with a second control point
		// normalMultiplier times the raw normal beyond that.
		door1Point = this.pos1.position + this.normal1.normalized * 1;
		door2Point = this.pos2.position + this.normal2.normalized * 1;

		door1NormalPoint = this.door1Point +  this.normal1 * normalMultiplier;
		door2NormalPoint = this.door2Point + this.normal2 * normalMultiplier;

		coreSpline.SetControlPoint(0, door1Point);
		coreSpline.SetControlPoint(1, door1NormalPoint);
		coreSpline.SetControlPoint(coreSpline.ControlPointCount - 1, door2Point);
		coreSpline.SetControlPoint(coreSpline.ControlPointCount - 2, door2NormalPoint);

		var distance = this.pos2.position - this.pos1.position;
		var numberOfCurves = distance.magnitude / distancePerCurve;
		if (numberOfCurves < 1f) {
			numberOfCurves = 1f;
		}
		// The loop runs while idx is below the fraction: 25 units at 10 per curve gives 2.5, so
		// three curves are added; anything under 10 gives one.
		for (int idx = 0; idx < numberOfCurves && firstGen; idx++) {
			spline.AddCurve();
		}


		// sets the right side points for each BezierCurve
		for (var idx = 0; idx < spline.ControlPointCount; idx++) {
			// Samples the core spline at idx / ControlPointCount, so t stays below 1. Anchors,
			// every third point, get Mirrored mode and also set their neighbours.
			var core = Mathf.Clamp01(idx / (float)spline.ControlPointCount);
			var point = coreSpline.GetPoint(core);
			point = ModifyWithNoise(point);
			if (idx % 3 == 0) {
				spline.SetControlPoint(idx, point);
				spline.SetControlPointMode(idx, BezierControlPointMode.Mirrored);
				if (idx > 0) {
					core = Mathf.Clamp01((idx - 1) / (float)spline.ControlPointCount);
					point = coreSpline.GetPoint(core);
					point = ModifyWithNoise(point);
					spline.SetControlPoint(idx - 1, point);
				}
				if (idx + 1 < spline.ControlPointCount) {
					core = Mathf.Clamp01((idx + 1) / (float)spline.ControlPointCount);
					point = coreSpline.GetPoint(core);
					point = ModifyWithNoise(point);
					spline.SetControlPoint(idx + 1, point);
				}
			}
		}
		// Overwrites the noisy ends so the path still leaves and enters each door along its
		// normal.
		spline.SetControlPoint(0, door1Point);
		spline.SetControlPoint(1, door1NormalPoint);

		spline.SetControlPoint(spline.ControlPointCount - 1, door2Point);
		spline.SetControlPoint(spline.ControlPointCount - 2, door2NormalPoint);

		// Length along the finished spline, summed over 100 chords; Control.moveInTunnel rides it at
		// 25 units a second.
		length = 0f;
		for (int idx = 1; idx <= 100; idx++) {
			length += Vector3.Distance(spline.GetPoint((idx - 1) / 100f), spline.GetPoint(idx / 100f));
		}

		tube.Rebuild(this.GetComponent<Tunnel>());
		firstGen = false;
	}

	private Vector3 ModifyWithNoise(Vector3 pos) {
		var yHolder = pos.y;
		
		float noise = Mathf.PerlinNoise(pos.x, pos.y);
		pos += Mathf.Sign(Random.value) * Random.insideUnitSphere * noise * noiseModifierMult;
		// The offset is a random unit-sphere point scaled by Perlin noise and noiseModifierMult;
		// restoring y keeps the bend horizontal.
		pos.y = yHolder;
		return pos;
	}

	public void init(Door doorOut, Door doorIn) {
		door1 = doorOut;
		door2 = doorIn;
		door1.setTunnel(this.GetComponent<Tunnel>());
		door2.setTunnel(this.GetComponent<Tunnel>());
		this.pos1.position = doorOut.transform.position;
		this.pos2.position = doorIn.transform.position;
		this.normal1 = -doorOut.Normal;
		this.normal2 = -doorIn.Normal;
		this.generate();
	}
	public Door getOtherDoor(Door notThisDoor) {
		if (door1 == notThisDoor) {
			return door2;
		}
		if (door2 == notThisDoor) {
			return door1;
		}
		// Null when the door is neither end.
		return null;
	}
	public float Length {
		get {
			return length;
		}
	}
}
