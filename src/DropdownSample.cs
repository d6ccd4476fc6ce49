using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI text;
    [SerializeField] TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] TMP_Dropdown dropdownWithPlaceholder;

    /// <summary>
    /// Only the placeholder dropdown's value is tested. The other dropdown's value is printed as it
    /// is.
    /// </summary>
    public void OnButtonClick()
    {
        /*Value greater than -1 means user selection is done for both dropdowns*/
        text.text = dropdownWithPlaceholder.value > -1 ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value : "Error: Please make a selection";
    }
}
