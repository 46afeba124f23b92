using UnityEngine;

/// <summary>
/// Keys for form fields; the order fixes the underlying integer values.
/// </summary>
public enum FieldIds
{
    firstName,
    lastName,
    email,
    province,
    phone,
    country,
    postalCode,
    birthdate,
    gender,
    association,
    store,
    optIn,
    canadian

}
