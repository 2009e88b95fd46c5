using UnityEngine;

//Shows variable as QualityLevel (dropdown with QualityLevel values when type is int).
//Just attach "[ShowAsQualityLevel]" to new parameter in order to get this behaviour.
//If variable type will be int but ShowAsQualityLevel attribute will not be attached,
//then inspector will show int level
public class ShowAsQualityLevel : PropertyAttribute
{}

//Shows variable as Tag (dropdown with Tag values when type is string).
//Just attach "[ShowAsTag]" to new parameter in order to get this behaviour.
public class ShowAsTag : PropertyAttribute
{}
