/*
 * Runs a registration form. Awake prepares every TextInput, CustomTextInput and ListInput under
 * formRoot. List fields get their options through GetListItems, from a built-in region list or
 * register web-service calls keyed on regions held in the model. Join validates all inputs, copies
 * them into the ContestForm model by matching GameObject names to its public fields, and posts
 * them once through createUser. A returned UID is stored and ScoreScreen loads, while returned
 * error field ids mark inputs.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Reflection;

public class ContestFormController:MonoBehaviour {

    /// <summary>
    /// Holds the values that are posted; only ViewToModel fills it from the inputs, but the list
    /// coroutines also read and clear its region, store and association entries directly.
    /// </summary>
    private ContestForm model;
    public GameObject regionError;
   
    public Transform formRoot;
    public Transform dragPanel;
    public ScreenFader fader;
    public UIAction play;
    public UIAction submit;
    public GameObject male;
    public GameObject female;
    public GameObject candian;
    public GameObject terms;

    public GameObject bar;
    public UILabel storeList;
    public UILabel associationList;
    public ListInput stores;
    public ListInput association;
    public CustomTextInput canadianTest;
    /// <summary>
    /// Static, so the value survives scene loads; ShowTerms opens the terms popup only when it
    /// equals "LockerRoom".
    /// </summary>
    public static string previousScene;

    public GameObject form;
    public GameObject error;
    public GameObject scroll;
    public TermsLauncher launcher;
    public void Awake() {

        play.action = Skip;
        submit.action = Join;

        // Init has to reach every field before the loops below, because it assigns the Reset,
        // ShowInError and IsValid delegates they call; with RequireReceiver, Unity logs an error
        // if nothing handles it.
        formRoot.BroadcastMessage("Init", SendMessageOptions.RequireReceiver);
        var textInputFields = formRoot.GetComponentsInChildren<TextInput>().ToList();
        var listInputFields = formRoot.GetComponentsInChildren<ListInput>().ToList();
        var customTextInputFields = formRoot.GetComponentsInChildren<CustomTextInput>().ToList();

        textInputFields.ForEach(delegate(TextInput x) {
            x.validators.Add(ValidateString);
            x.Reset.Invoke();
        });

        customTextInputFields.ForEach(delegate(CustomTextInput x) {
            x.validators.Add(ValidateString);
            x.Reset.Invoke();
        });
        listInputFields.ForEach(delegate(ListInput x) {
            x.validators.Add(ListItemNotNull);
            x.Reset.Invoke();
        });


        // Replaces any ScreenFader assigned in the Inspector with the first one found in the
        // scene.
        fader = (FindObjectOfType(typeof(ScreenFader))) as ScreenFader;
        model = new ContestForm();
        // The Canadian field passes this check only when it holds exactly "Y", so "y" or "Yes"
        // fail.
        canadianTest.validators.Add(ValidateCandian);
    }

    public void Skip() {
    
        // Skipping still needs a UID, so the fixed one below is set only when none is stored; an
        // existing UID is kept.
        var uid = GameState.GetUID();
        if (uid.IsEmptyString()) {
            
            GameState.SetUID("987654321023");
        }
        HandlePlay();
    }

    public void ShowTerms() {
    
        // Arriving from LockerRoom opens the terms popup at start and hides the form, error panel
        // and scroll view.
        if(previousScene == "LockerRoom"){
            launcher.Launch();
            form.SetActive(false);
            error.SetActive(false);
            scroll.SetActive(false);
        }
    }

    public void Start() {
        ShowTerms();
    }


    /// <summary>
    /// Locks or unlocks input by switching colliders on the gender, Canadian and terms controls,
    /// the bar, everything under formRoot and the drag panel; popups pass false while open and
    /// DatePicker.Submit passes true.
    /// </summary>
    public void FieldsEnabled(bool e) {

        male.GetComponent<Collider>().enabled = e;
        female.GetComponent<Collider>().enabled = e;
        candian.GetComponent<Collider>().enabled = e;
        terms.GetComponent<Collider>().enabled = e;

        bar.GetComponentsInChildren<Collider>().ToList().ForEach(delegate(Collider c) {
            c.enabled = e;
        });

        formRoot.GetComponentsInChildren<Collider>().ToList().ForEach(delegate(Collider cldr) {
            cldr.enabled = e;
        });

        dragPanel.collider.enabled = e;

    }
    public void ModelToView() {

        // Each input's GameObject name must equal a public ContestForm field, since Find returns
        // null when nothing matches; text inputs need string fields and list inputs ListItem
        // fields, e.g. an input named email shows model.email.
        FieldInfo[] infos = model.GetType().GetFields();
        var textInputFields = formRoot.GetComponentsInChildren<TextInput>().ToList();
        var listInputFields = formRoot.GetComponentsInChildren<ListInput>().ToList();
        var customTextInputFields = formRoot.GetComponentsInChildren<CustomTextInput>().ToList();
        textInputFields.ForEach(delegate(TextInput f) {
            var info = infos.ToList().Find(fi => fi.Name == f.name);
            f.Value = (string)info.GetValue(model);
        });
        customTextInputFields.ForEach(delegate(CustomTextInput f) {
            var info = infos.ToList().Find(fi => fi.Name == f.name);
            f.Value =  (string)info.GetValue(model);
        });

        listInputFields.ForEach(delegate(ListInput li) {
            var info = infos.ToList().Find(fi => fi.Name == li.name);
            li.Value = (ListItem)info.GetValue(model);

        });



    }

    public void ViewToModel() {

        // Uses the same name matching in reverse; list inputs hand over the copy their Value
        // getter builds, so the model never shares an input's selected item.
        FieldInfo[] infos = model.GetType().GetFields();
        var textInputFields = formRoot.GetComponentsInChildren<TextInput>().ToList();
        var listInputFields = formRoot.GetComponentsInChildren<ListInput>().ToList();
        var customTextInputFields = formRoot.GetComponentsInChildren<CustomTextInput>().ToList();
        textInputFields.ForEach(delegate(TextInput f) {
            var info = infos.ToList().Find(fi => fi.Name == f.name);
            info.SetValue(model, f.Value);
        });

        listInputFields.ForEach(delegate(ListInput li) {
            var info = infos.ToList().Find(fi => fi.Name == li.name);
            info.SetValue(model, li.Value);
        });

        customTextInputFields.ForEach(delegate(CustomTextInput li) {
            var info = infos.ToList().Find(fi => fi.Name == li.name);
            info.SetValue(model, li.Value);
        });



    }

    /// <summary>
    /// An input is marked when its fieldId name is in the list, e.g. "email" matches
    /// FieldIds.email; unlisted inputs keep their current error state.
    /// </summary>
    void SetFieldsInError(List<string> fieldsInError) {



        Debug.Log("process error");
        var textInputFields = formRoot.GetComponentsInChildren<TextInput>().ToList();
        var listInputFields = formRoot.GetComponentsInChildren<ListInput>().ToList();
        var customTextInputFields = formRoot.GetComponentsInChildren<CustomTextInput>().ToList();

        textInputFields.ForEach(delegate(TextInput x) {
            if (fieldsInError.Contains(x.fieldId.ToString())) {
                x.ShowInError();
            }
        });
        listInputFields.ForEach(delegate(ListInput x) {
            if (fieldsInError.Contains(x.fieldId.ToString())) {
                x.ShowInError();
            }
        });

        customTextInputFields.ForEach(delegate(CustomTextInput x) {
            if (fieldsInError.Contains(x.fieldId.ToString())) {
                x.ShowInError();
            }
        });
    }

    /// <summary>
    /// Checks every input without stopping at the first failure, so all invalid fields are marked
    /// and valid ones cleared in one pass.
    /// </summary>
    bool NoIssues() {
        var textInputFields = formRoot.GetComponentsInChildren<TextInput>().ToList();
        var listInputFields = formRoot.GetComponentsInChildren<ListInput>().ToList();
        var customTextInputFields = formRoot.GetComponentsInChildren<CustomTextInput>().ToList();
        var issues = 0;
        textInputFields.ForEach(delegate(TextInput x) {
            if (!x.IsValid()) {
                Debug.Log(x.name + "[]");
                issues++;
                x.ShowInError();
            }
            else {
                x.Reset();
            }
        });
        listInputFields.ForEach(delegate(ListInput x) {
            Debug.Log(x.name + "[]");
            if (!x.IsValid()) {

                issues++;
                x.ShowInError();
            } else {
                x.Reset();
            }
        });
        customTextInputFields.ForEach(delegate(CustomTextInput x) {
            Debug.Log(x.name + "[]");
            if (!x.IsValid()) {

                issues++;
                x.ShowInError();
            } else {
                x.Reset();
            }
        });
        return issues == 0;
        
    }

    /// <summary>
    /// ViewToModel and SubmitForm run only when every field passes.
    /// </summary>
    void Submit() {
   
        if (NoIssues()) {
            Debug.Log("Submitted form");
            ViewToModel();
            SubmitForm();
        }

    }

    public
    bool ValidateCandian(string s) {
        return s == "Y";
    }
    public
    bool ValidateString(string s) {
        return !s.IsEmptyString();
    }
    public 
    bool ListItemNotNull(ListItem item) {
        Debug.Log((item != null).ToString()+" validating");
        return item != null;
    }

    /// <summary>
    /// Blocks a second createUser request while one is pending; SubmitForm sets it, and OnError and
    /// HandlePlay clear it.
    /// </summary>
    bool called;
    public void Join() {

        Submit();
    }

    /// <summary>
    /// Frees the submit guard so the form can be sent again, then marks the fields the server
    /// named.
    /// </summary>
    void OnError(List<string> errorFields) {
        called = false;
        SetFieldsInError(errorFields);
    }


    void HandlePlay() {
        called = false;
        Application.LoadLevel("ScoreScreen");

    }



    /// <summary>
    /// region_sore gives the built-in list, store and association query the service for the region
    /// chosen in the model, and region fetches all regions; results go to the items callback.
    /// </summary>
    public IEnumerator GetListItems(ListType listType, Action<List<ListItem>> items) {

        IEnumerator getList = null;

        if (listType == ListType.region_sore) {
            getList = GetStoreRegions(items);
        } else if (listType == ListType.store) {
            getList = GetStores(items);
        }else if(listType == ListType.association){
            getList = GetAssociations(items);
        } else if(listType == ListType.region){
            getList = GetAllRegions(items);
        
        }

        yield return StartCoroutine(getList);

    }

    /// <summary>
    /// Opening the store-region list clears the chosen store, its label and the store input, since
    /// stores depend on the region; after one second it returns fixed regions with numeric ids.
    /// </summary>
    public IEnumerator GetStoreRegions(Action<List<ListItem>> items) {
        model.store = null;
        storeList.text = "Select Store";
        stores.SetSelectedNull();
      

        yield return new WaitForSeconds(1);
        var regions = new List<ListItem>() {
            new ListItem("Alberta",2),
            new ListItem("British Columbia",6),
            new ListItem("Manitoba",5),
            new ListItem("New Brunswick",12),
            new ListItem("Newfoundland",7),
            new ListItem("Nova Scotia",1),
            new ListItem("Nunavut",11),
            new ListItem("Ontario",4),
            new ListItem("Prince Edward Island",3),
            new ListItem("Quebec",10),
            new ListItem("Saskatchewan",9)   
        };
        items(regions);
    
    }


    /// <summary>
    /// Clears the chosen association the same way, then passes the parsed getRegions reply to the
    /// callback.
    /// </summary>
    public IEnumerator GetAllRegions(Action<List<ListItem>> items) {
        model.association = null;
        associationList.text = "Select Association";
        association.SetSelectedNull();

        var parameters = new Dictionary<string, string>();

        yield return StartCoroutine(WebServices.CallService("register", "getRegions", parameters, (resultText) => {
            items(MessageParser.ParseRegionsList(resultText));
        }));

    }


    /// <summary>
    /// Without model.region_store the region error shows, the form stays locked and the callback
    /// never runs; otherwise that region's id is sent to getStores.
    /// </summary>
    public IEnumerator GetStores(Action<List<ListItem>> items) {

        var parameters = new Dictionary<string, string>();
        if (model.region_store == null) {
            regionError.SetActive(true);
            FieldsEnabled(false);
            yield break;
        }
        parameters.Add("region", model.region_store.id.ToString());

        yield return StartCoroutine(WebServices.CallService("register", "getStores", parameters, (resultText) => {
            items(MessageParser.ParseStoresOrAssociationsList(resultText,"store"));
        }));
    }

    /// <summary>
    /// Same pattern as GetStores, keyed on model.region_assoc and getAssociations.
    /// </summary>
    public IEnumerator GetAssociations(Action<List<ListItem>> items) {

        var parameters = new Dictionary<string, string>();
        if (model.region_assoc == null) {
            regionError.SetActive(true);
            FieldsEnabled(false);
            yield break;
        }
        parameters.Add("region", model.region_assoc.id.ToString());

        yield return StartCoroutine(WebServices.CallService("register", "getAssociations", parameters, (resultText) => {
            items(MessageParser.ParseStoresOrAssociationsList(resultText,"association"));
        }));

    }

    /// <summary>
    /// Parameters are keyed by FieldIds names, and every model value read here must be non-null;
    /// province carries the association region's id and optIn is always "on".
    /// </summary>
    private void SubmitForm() {

        var parameters = new Dictionary<string, string>();
        parameters.Add(FieldIds.firstName.ToString(), model.firstName.ToString());
        parameters.Add(FieldIds.lastName.ToString(), model.lastName.ToString());
        parameters.Add(FieldIds.email.ToString(), model.email.ToString());
        parameters.Add(FieldIds.province.ToString(), model.region_assoc.id.ToString());
        parameters.Add(FieldIds.phone.ToString(), model.phone.ToString());
        parameters.Add(FieldIds.country.ToString(), model.country.ToString());
        parameters.Add(FieldIds.postalCode.ToString(), model.postalCode.ToString());
        parameters.Add(FieldIds.birthdate.ToString(), model.birthdate.ToString());
        parameters.Add(FieldIds.gender.ToString(), model.gender.ToString());
       
        parameters.Add(FieldIds.association.ToString(), model.association.id.ToString());
        parameters.Add(FieldIds.store.ToString(), model.store.id.ToString());
        parameters.Add(FieldIds.optIn.ToString(), "on");
        parameters.Add(FieldIds.canadian.ToString(), model.canadian);
       


        if (!called) {
            called = true;
            // On success the new UID is stored and ScoreScreen loads; on failure OnError marks the
            // fields.
            StartCoroutine(WebServices.CallService("register", "createUser", parameters, (resultText) => {
                MessageParser.ParseRegistrationResponse(resultText, (newUID) => {

                    Debug.Log("the id i get back"+newUID);
                    GameState.SetUID(newUID);
                    HandlePlay();
                }, OnError);

            }));
        }
    }


}
