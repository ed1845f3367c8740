using UnityEngine;

// The notes shown around the trader robot (RoboTrader.notes); nothing calls into it yet.
public class RoboTraderNotes : MonoBehaviour
{
}
