/*
 * An empty MonoBehaviour; attaching it adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShare : MonoBehaviour {
}
