// The host's ContestForm scene and its popup prefabs (NGUI widgets): field objects named after the
// ContestForm fields they fill, their error sprites, the list view, date picker and terms popups, the
// region error popup, and NGUI's UICamera. The form sits at z -1500, popups in front at z -1700.
using System.Linq;
using UnityEngine;

public partial class Host
{
    /// <summary>
    /// Prefabs that MakeFormAssets fills once and ContestFormScene hands to the date launcher, list
    /// fields and terms launcher. MakeFormAssets must therefore run before the ContestForm scene is
    /// built, or those references are null.
    /// </summary>
    GameObject datePickerPrefab, listViewPrefab, termsPrefab;

    /// <summary>
    /// Builds the three popup prefabs with no parent, so Child places each at z -1500. Their parts
    /// are children laid out relative to each prefab's origin.
    /// </summary>
    void MakeFormAssets()
    {
        // The date picker has three columns at x -100, 0 and 100 for day, month and year. Each
        // column has its label at 0, an up button 50 above and a down button 50 below, with the
        // done button under them at y -120.
        datePickerPrefab = Child("DatePicker", null, 0, 0);
        DatePicker picker = datePickerPrefab.AddComponent<DatePicker>();
        picker.dayLabel = Label("day", datePickerPrefab.transform, -100, 0, "");
        picker.monthLabel = Label("month", datePickerPrefab.transform, 0, 0, "");
        picker.yearLabel = Label("year", datePickerPrefab.transform, 100, 0, "");
        picker.dayUp = Action("day up", datePickerPrefab.transform, -100, 50);
        picker.dayDown = Action("day down", datePickerPrefab.transform, -100, -50);
        picker.monthUp = Action("month up", datePickerPrefab.transform, 0, 50);
        picker.monthDown = Action("month down", datePickerPrefab.transform, 0, -50);
        picker.yearUp = Action("year up", datePickerPrefab.transform, 100, 50);
        picker.yearDown = Action("year down", datePickerPrefab.transform, 100, -50);
        picker.ok = Action("done", datePickerPrefab.transform, 0, -120);

        // The row template is a bare GameObject rather than a Child, so it keeps the default
        // origin position. Its 300 × 36 collider is what makes a row clickable.
        GameObject row = new GameObject("row");
        row.AddComponent<RowSelector>();
        // Row's background is the UISprite on the row object itself, not a child sprite.
        row.AddComponent<Row>().background = row.AddComponent<UISprite>();
        row.AddComponent<BoxCollider>().size = new Vector3(300, 36, 10);
        Label("label", row.transform, 0, 0, "");
        listViewPrefab = Child("ListView", null, 0, 0);
        ListViewController list = listViewPrefab.AddComponent<ListViewController>();
        listViewPrefab.AddComponent<UISprite>();
        list.rowPrefab = row;
        // Rows are meant to go under this grid child, which sits 200 above the list view's origin.
        list.grid = Child("grid", listViewPrefab.transform, 0, 200).transform;

        termsPrefab = Child("TermsOfService", null, 0, 0);
        TermsOfService terms = termsPrefab.AddComponent<TermsOfService>();
        // Loads the TextAssets termschunk1 to termschunk4 in that order, trims each and joins them
        // with single newlines into one label text.
        string text = string.Join("\n", Enumerable.Range(1, 4).Select(i => ((TextAsset)Resources.Load("termschunk" + i)).text.Trim()));
        Label("terms text", termsPrefab.transform, 0, 100, text);
        // Accept, Decline and Back share y -200 at x -100, 100 and 0.
        terms.ok = Action("Accept", termsPrefab.transform, -100, -200);
        terms.nok = Action("Decline", termsPrefab.transform, 100, -200);
        terms.goBack = Action("Back", termsPrefab.transform, 0, -200);
        // agree, disagree and backButton are the GameObjects of the same three UIAction buttons,
        // not separate objects.
        terms.agree = terms.ok.gameObject;
        terms.disagree = terms.nok.gameObject;
        terms.backButton = terms.goBack.gameObject;
    }

    static UILabel Label(string name, Transform parent, float x, float y, string text)
    {
        UILabel label = Child(name, parent, x, y).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Gives the button an 80 × 36 collider and a child label whose text is the button's own name.
    /// The text on screen therefore matches the name that the click command looks up.
    /// </summary>
    static UIAction Action(string name, Transform parent, float x, float y)
    {
        GameObject g = Child(name, parent, x, y);
        g.AddComponent<BoxCollider>().size = new Vector3(80, 36, 10);
        Label("label", g.transform, 0, 0, name);
        return g.AddComponent<UIAction>();
    }

    /// <summary>
    /// Gives the toggle a 36 × 36 collider and a "check" sprite child. Toggles built with the same
    /// nonzero group are meant to act together, as the three gender boxes do with group 1; the
    /// default group is 0.
    /// </summary>
    static UIToggle Check(string name, Transform parent, float x, float y, int group = 0)
    {
        GameObject g = Child(name, parent, x, y);
        g.AddComponent<BoxCollider>().size = new Vector3(36, 36, 10);
        Child("check", g.transform, 0, 0).AddComponent<UISprite>();
        UIToggle toggle = g.AddComponent<UIToggle>();
        toggle.group = group;
        return toggle;
    }

    /// <summary>
    /// Places the error sprite 160 to the right of its field and names it "error". Show reports a
    /// UISprite only when its object's name ends in "error", so that name is what makes it appear
    /// there.
    /// </summary>
    static UISprite Error(Transform field)
    {
        return Child("error", field, 160, 0).AddComponent<UISprite>();
    }

    /// <summary>
    /// The object name given here is what the type command matches, because Type looks for an
    /// object of that name with a UIInput in it or its children.
    /// </summary>
    static TextInput TextField(string name, FieldIds id, Transform form, float x, float y)
    {
        GameObject g = Child(name, form, x, y);
        g.AddComponent<BoxCollider>().size = new Vector3(200, 36, 10);
        TextInput input = g.AddComponent<TextInput>();
        input.field = g.AddComponent<UIInput>();
        input.fieldId = id;
        input.errorImage = Error(g.transform);
        return input;
    }

    /// <summary>
    /// Adds no collider, so the field cannot be clicked. A caller that needs a click, as the
    /// birthdate field does, adds the collider itself.
    /// </summary>
    static CustomTextInput LabelField(string name, FieldIds id, Transform form, float x, float y, string text)
    {
        GameObject g = Child(name, form, x, y);
        CustomTextInput input = g.AddComponent<CustomTextInput>();
        input.field = Label("value", g.transform, 0, 0, text);
        input.fieldId = id;
        input.errorImage = Error(g.transform);
        return input;
    }

    /// <summary>
    /// Not static, because it reads listViewPrefab, which MakeFormAssets sets. The visible label
    /// sits on a "button" child, and the spinner sits 120 to the left of the field.
    /// </summary>
    ListInput ListField(string name, FieldIds id, ListType type, Transform form, float x, float y, string text, ContestFormController controller, Transform anchor)
    {
        GameObject g = Child(name, form, x, y);
        g.AddComponent<BoxCollider>().size = new Vector3(200, 36, 10);
        ListInput input = g.AddComponent<ListInput>();
        input.fieldId = id;
        input.listType = type;
        input.button = Child("button", g.transform, 0, 0).AddComponent<UIButton>();
        Label("label", input.button.transform, 0, 0, text);
        input.errorImage = Error(g.transform);
        input.controller = controller;
        input.listViewControlPrefab = listViewPrefab;
        input.anchor = anchor;
        input.spinner = Child("spinner", g.transform, -120, 0).AddComponent<Spinner>();
        input.spinner.sprite = input.spinner.gameObject.AddComponent<UISprite>();
        return input;
    }

    /// <summary>
    /// Camera(true) adds the UICamera that the NGUI widgets need. The popups root sits at z -1700,
    /// in front of the form at -1500, and the scroll panel at -1400 is behind both.
    /// </summary>
    void ContestFormScene()
    {
        Camera(true);
        Transform popups = Child("popups", null, 380, 300, -1700).transform;
        GameObject form = Child("form", null, 0, 0);
        GameObject panel = Child("scroll panel", null, 380, 300, -1400);
        // The panel's 760 × 600 collider covers the whole view, behind the form's own colliders.
        panel.AddComponent<BoxCollider>().size = new Vector3(760, 600, 10);
        GameObject scroll = Child("scroll bar", null, 750, 300);
        scroll.AddComponent<UISprite>();

        ContestFormController controller = new GameObject("ContestFormController").AddComponent<ContestFormController>();
        controller.formRoot = Child("fields", form.transform, 0, 0).transform;
        controller.dragPanel = panel.transform;
        controller.form = form;
        controller.scroll = scroll;
        // Text and label fields form a column at x 200, stepping down 45 from y 560 to y 200. The
        // list fields form a second column at x 560.
        Transform fields = controller.formRoot;
        TextField("firstName", FieldIds.firstName, fields, 200, 560);
        TextField("lastName", FieldIds.lastName, fields, 200, 515);
        TextField("email", FieldIds.email, fields, 200, 470);
        TextField("phone", FieldIds.phone, fields, 200, 425);
        TextField("postalCode", FieldIds.postalCode, fields, 200, 380);
        TextField("country", FieldIds.country, fields, 200, 335);
        // The birthdate is a label rather than an input. Its added collider and Launcher let a
        // click open the date picker under the popups root.
        GameObject birthdate = LabelField("birthdate", FieldIds.birthdate, fields, 200, 290, "2013-01-01").gameObject;
        birthdate.AddComponent<BoxCollider>().size = new Vector3(200, 36, 10);
        Launcher launcher = birthdate.AddComponent<Launcher>();
        launcher.controller = controller;
        launcher.datePickerPrefab = datePickerPrefab;
        launcher.anchor = popups;
        // This label shows the gender choice; the GenderSelector below is given it as its
        // textInput.
        CustomTextInput gender = LabelField("gender", FieldIds.gender, fields, 200, 245, "");
        controller.canadianTest = LabelField("canadian", FieldIds.canadian, fields, 200, 200, "");
        // This region list fills no form field, since its id is FieldIds.none. The controller
        // keeps no reference to it.
        ListField("region_store", FieldIds.none, ListType.region_sore, fields, 560, 560, "Select Region", controller, popups);
        controller.stores = ListField("store", FieldIds.store, ListType.store, fields, 560, 515, "Select Store", controller, popups);
        // This is the text label that ListField put under the store field's button.
        controller.storeList = controller.stores.button.GetComponentInChildren<UILabel>();
        ListField("region_assoc", FieldIds.province, ListType.region, fields, 560, 470, "Select Region", controller, popups);
        controller.association = ListField("association", FieldIds.association, ListType.association, fields, 560, 425, "Select Association", controller, popups);
        controller.associationList = controller.association.button.GetComponentInChildren<UILabel>();

        // The choice widgets hang from the form itself, not from the fields root. Male, Female and
        // Other share group 1.
        GenderSelector selector = Child("gender choice", form.transform, 560, 245).AddComponent<GenderSelector>();
        selector.male = Check("Male", selector.transform, -60, 0, 1);
        selector.female = Check("Female", selector.transform, 0, 0, 1);
        selector.other = Check("Other", selector.transform, 60, 0, 1);
        selector.textInput = gender;
        controller.male = selector.male.gameObject;
        controller.female = selector.female.gameObject;
        // The ToggleToString ties the Canadian check box to the canadian label field's UILabel.
        ToggleToString canadian = Child("canadian choice", form.transform, 560, 200).AddComponent<ToggleToString>();
        canadian.toggle = Check("Canadian", canadian.transform, 0, 0);
        canadian.label = controller.canadianTest.field;
        controller.candian = canadian.toggle.gameObject;

        // The terms check box and its "Read terms" button are two children of one TermsLauncher.
        // The launcher gets the terms prefab and opens it under the popups root.
        TermsLauncher terms = Child("terms", form.transform, 560, 150).AddComponent<TermsLauncher>();
        terms.toggle = Check("Terms", terms.transform, -60, 0);
        terms.launch = Action("Read terms", terms.transform, 40, 0);
        terms.controller = controller;
        terms.termsOfService = termsPrefab;
        terms.anchor = popups;
        controller.terms = terms.toggle.gameObject;
        controller.launcher = terms;

        // A bar at y 60 holds Skip on the left and Join on the right.
        controller.bar = Child("bar", form.transform, 380, 60);
        controller.play = Action("Skip", controller.bar.transform, -100, 0);
        controller.submit = Action("Join", controller.bar.transform, 100, 0);

        // The region error popup is built in the scene at the popups origin, so it lies at z
        // -1700. Both regionError and error on the controller point to this same object.
        GameObject regionError = Child("region error", popups, 0, 0);
        ErrorControl error = regionError.AddComponent<ErrorControl>();
        Label("message", regionError.transform, 0, 40, "Please select a region first.");
        error.ok = Action("OK", regionError.transform, 0, -40);
        error.controller = controller;
        controller.regionError = regionError;
        controller.error = regionError;
    }
}
