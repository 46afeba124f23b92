/*
 * A selectable list field. Pressing it locks the form and shows a spinner while the controller
 * fetches items for its listType. It then opens a list view bound to this input. The selection is
 * kept privately and handed out only as a copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListInput:Field<ListItem> {

    ListItem selected;
    public ListType listType;
    public UIButton button;
    public UISprite errorImage;
    public ContestFormController controller;
    public GameObject listViewControlPrefab;
   
    public Transform anchor;
    public Spinner spinner;
    public void Start() {
        selected = null;
    }

    public void SetSelectedNull() {

        this.selected = null;
    }

    public override ListItem Value {
        get {
           
            if (selected != null) {
                // Returns a fresh ListItem with the same name, id and provinceId, so callers
                // cannot change the stored selection.
                return new ListItem(selected.itemName, selected.id){provinceId=selected.provinceId};
            }
            return this.selected;
        }
        set {

            this.selected = value;
            // A null value clears the selection but leaves the button showing the previous name.
            if (this.selected != null) {
                this.button.GetComponentInChildren<UILabel>().text = this.selected.itemName;
            }

        }
    }

    public IEnumerator Fetch(ListType listType) {

        spinner.Spin(true);
        yield return StartCoroutine(controller.GetListItems(listType, Launch));
        // Runs once the fetch coroutine ends, also when a lookup stops without items.
        spinner.Spin(false);
    }

    public void OnPress(bool pressed) {
        if (pressed) {
           
            controller.FieldsEnabled(false);
            StartCoroutine(Fetch(listType));
        }
    }

    public void Launch(List<ListItem> items) {

        var prefab = (GameObject)Instantiate(listViewControlPrefab);
        prefab.transform.parent = this.anchor.transform;
        prefab.transform.position = this.anchor.position;
        prefab.transform.localScale = Vector3.one;
        var listView = prefab.GetComponent<ListViewController>();

        listView.controllingWidget = this;
        listView.listItems = items;
        listView.SetDepth();

        listView.controller = controller;
        listView.Load();

    

    }

 
    public override void Init() {

        Debug.Log("initialized");


        this.ShowInError = () => {
            Debug.Log(this.name);
            this.errorImage.enabled = true;
        };

        this.Reset = () => {
            this.errorImage.enabled = false;
        };

        this.IsValid = () => {
            
            Debug.Log("called");
            for (var i = 0; i < validators.Count; i++) {
                // Validators run in order and the first rejection fails the field; with none, it
                // is valid.
                if (!validators[i](Value)) {
                    return false;
                }
            }
            return true;
        };
    }

}
