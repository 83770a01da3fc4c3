/*
 * Binds nothing: the method body is empty, so the controller passed in gets no fields assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_VehiclePartTreeDetailBinder
{
    public static void GetComponents(UI_VehiclePartTreeDetailController window)
    {
    }
}
