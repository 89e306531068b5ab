using UnityEngine;

public class UIARVideo : MonoBehaviour {
}
