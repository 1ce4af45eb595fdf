/*
 * Each press, not release, advances the seed menu one page and sets Control.GUIClick while the
 * component is enabled.
 */
using UnityEngine;

public class NavBarButton : MonoBehaviour
{
    public SeedMenuContainer SeedMenu;
    
    private void Start()
    {
      
    }
     
    private void Update()
    {
    
    }

    private void OnPress(bool isPressed)
    {
        if (enabled && isPressed)
        {
            SeedMenu.NextPage();
            Control.GUIClick = true;
        }
    }
}
