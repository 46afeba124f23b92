/*
 * Base for form inputs: subclasses expose a typed Value and assign the ShowInError, Reset and
 * IsValid delegates in Init, which stay null until then; validators are predicates on Value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class Field<T>:MonoBehaviour {

    public FieldIds fieldId;

    public List<Func<T, bool>> validators = new List<Func<T, bool>>();

    public Action ShowInError;
    public Action Reset;
    public Func<bool> IsValid;

    public abstract void Init();
    public abstract T  Value { get; set; }

}
public enum FieldIds {
    none,
    firstName,
    lastName,
    phone,
    email,
    association,
    store,
    gender,
    cellPhone,
    optIn,
    password,
    country,
    postalCode,
    canadian,
    birthdate,
    province
}
