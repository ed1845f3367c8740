using UnityEngine;

// A music track prefab, one per place (OSTConstructor: main menu, base, boss).
public class MusicPlayer : MonoBehaviour
{
}
