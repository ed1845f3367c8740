/*
 * Draws a two-point line between the map positions of a tunnel's two rooms; Minimap.inst must
 * exist before init runs.
 */
using UnityEngine;

public class MinimapRoomConnection : MonoBehaviour {
    public LineRenderer lr;
    private Tunnel tunnel;
    public void init(Tunnel reftunnel) {
        tunnel = reftunnel;
        var minimapPos1 = Minimap.inst.worldPosToMinimap(tunnel.r1.transform.position);
        var minimapPos2 = Minimap.inst.worldPosToMinimap(tunnel.r2.transform.position);
        lr.SetPosition(0, minimapPos1);
        lr.SetPosition(1, minimapPos2);
    }
}
