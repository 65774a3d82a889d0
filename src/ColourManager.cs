/*
 * Keeps one scene-wide instance that maps each cloth type to an editable colour, so holes and
 * cloths tinted through it match.
 */
using UnityEngine;

public class ColourManager:MonoBehaviour{

public static ColourManager instance;
public Color greenClothColor = Color.green;
public Color blueClothColor = Color.blue;
public Color redClothColor = Color.red;
public Color yellowClothColor = Color.yellow;

private void Awake()
{
if(instance == null){
    instance = this;
}else{
    // A later copy removes only this component, not its GameObject.
    Destroy(this);
}
}

public Color GetClothColorFromEnum(ClothType clothtype){
switch (clothtype)
{
    case ClothType.YellowCloth:
    return yellowClothColor;
    case ClothType.BlueCloth:
    return blueClothColor;
    case ClothType.RedCloth:
    return redClothColor;
    case ClothType.GreenCloth:
    return greenClothColor;
    default:
    return Color.white;
}
}
}
