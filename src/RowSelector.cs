/*
 * Click handler that runs the assigned selector action, which must be set.
 */
using UnityEngine;

public class RowSelector:MonoBehaviour {
    public System.Action selector;
    public void OnClick() {

        selector();
    }
}
