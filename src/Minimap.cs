/*
 * Builds a scaled-down map of a generated level. Awake sizes the map from the render camera. Start
 * hooks the level generator's events: room and tunnel callbacks spawn markers placed by
 * worldPosToMinimap, and finished generation unhooks all three handlers. The markers read inst for
 * positions and for BiggestRoomSize.
 */
using System.Collections.Generic;
using UnityEngine;

public class Minimap : MonoBehaviour {
    public static Minimap inst;
    public Camera minimapRendCam;
	public MinimapRoom miniroomInst;
	public MinimapRoomConnection minitunnelInst;
	private Vector3 minimapArea;
	private Vector3 levelFloorSize;
	/// <summary>
	/// Running maximum of room x and z over every createMinirooms call; it is never reset.
	/// </summary>
	private Vector3 biggestRoomSize;

	private List<MinimapRoom> minirooms = new List<MinimapRoom>();
	private List<MinimapRoomConnection> minitunnels = new List<MinimapRoomConnection>();

	private float height {
		get
		{
			return minimapRendCam.orthographicSize;
		}
	}
	private float width {
			get
			{
				return (Screen.width * height) / Screen.height;
			}
		}

	void Awake() {
		inst = this;
		// Fixed once in Awake: orthographicSize 10 on a 1920x1080 screen gives width 17.78, so the
		// area is 35.56 by 20.
		minimapArea = new Vector3(width, 0f, height) * 2f;
	}
	void Start() {
		LevelGenerator.finishedGenerationEvent += onDoneGenerating;
		LevelGenerator.inst.roomsReadyEvent += createMinirooms;
		LevelGenerator.inst.createdTunnelEvent += createMinitunnel;
	}
	void onDoneGenerating() {
		LevelGenerator.finishedGenerationEvent -= onDoneGenerating;
		LevelGenerator.inst.roomsReadyEvent -= createMinirooms;
		LevelGenerator.inst.createdTunnelEvent -= createMinitunnel;
	}
	void createMinirooms(Vector3 levelFloorSize, List<Room> rooms) {
		this.levelFloorSize = levelFloorSize; 
		foreach (var rm in rooms) {
			if (rm.Size.x > biggestRoomSize.x) {
				biggestRoomSize.x = rm.Size.x;
			}
			if (rm.Size.z > biggestRoomSize.z) {
				biggestRoomSize.z = rm.Size.z;
			}
		}
		// Runs after the size scan because each marker's init scales against BiggestRoomSize.
		foreach (var rm1 in rooms) {
			var mroompos = worldPosToMinimap(rm1.transform.position);
			var mroom = Instantiate(miniroomInst, mroompos, Quaternion.identity, transform);
			mroom.init(rm1);
			minirooms.Add(mroom);
		}


	}
	void createMinitunnel(Tunnel tunnel) {
		var mtunnel = Instantiate(minitunnelInst, Vector3.zero, Quaternion.identity, transform);
		mtunnel.init(tunnel);
		minitunnels.Add(mtunnel);
	}
	public Vector3 worldPosToMinimap(Vector3 worldPos) {
		// Treats the floor as centred on the world origin: a 100 by 50 floor and x 25 give
		// fraction 0.75, which lands a quarter of the area right of the map's centre.
		Vector3 fromCorner = worldPos + levelFloorSize / 2f;
		Vector3 fraction = new Vector3(fromCorner.x / levelFloorSize.x, 0,fromCorner.z / levelFloorSize.z);
		return transform.position + new Vector3(minimapArea.x * fraction.x, 0, minimapArea.z * fraction.z) - minimapArea / 2f;

	}
	public Vector3 BiggestRoomSize {
		get {
			return biggestRoomSize;
		}
	}
	
}
