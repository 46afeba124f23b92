using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Popup list of items for a ListInput. Picking a row writes the item back into the field, updates the
/// model, turns the form inputs back on and closes the popup.
/// </summary>
public class ListViewController : MonoBehaviour {

    public ListInput controllingWidget;
    public List<ListItem> listItems = new List<ListItem>();
    public ContestFormController controller;
    public GameObject rowPrefab;
    public Transform grid;
    public float rowHeight = 40;
    private int depthAdd;

    /// <summary>
    /// Lifts the popup's widgets above the deepest widget of the field that opened it.
    /// </summary>
    public void SetDepth() {
        int highestDepth = 0;
        controllingWidget.GetComponentsInChildren<UIWidget>().ToList().ForEach(delegate(UIWidget w) {
            if (w.depth > highestDepth) {
                highestDepth = w.depth;
            }
        });
        depthAdd = highestDepth + 1;
        GetComponentsInChildren<UIWidget>().ToList().ForEach(delegate(UIWidget w) {
            w.depth += depthAdd;
        });
    }

    /// <summary>
    /// One row per item, named and labelled with the item's name.
    /// </summary>
    public void Load() {
        for (int i = 0; i < listItems.Count; i++) {
            ListItem item = listItems[i];
            GameObject row = (GameObject)Instantiate(rowPrefab);
            row.transform.parent = grid;
            row.transform.localPosition = new Vector3(0, -rowHeight * i, 0);
            row.transform.localScale = Vector3.one;
            row.name = item.itemName;
            row.GetComponentInChildren<UILabel>().text = item.itemName;
            row.GetComponentsInChildren<UIWidget>().ToList().ForEach(w => w.depth += depthAdd);
            row.GetComponent<RowSelector>().selector = () => Select(item);
        }
    }

    void Select(ListItem item) {
        controllingWidget.Value = item;
        controller.ViewToModel();
        controller.FieldsEnabled(true);
        Destroy(gameObject);
    }
}
