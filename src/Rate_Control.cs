/*
 * Opens the store page for this app's identifier when the rate button is pressed.
 */
using UnityEngine;

public class Rate_Control : MonoBehaviour
{
    Constants cons = new Constants();

    public void btnRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id="+Application.identifier);
    }

}
