/*
 * Subscribes its score and combo handlers to the GameNotification events while enabled and removes
 * them on disable.
 */
using UnityEngine;

public class ProgressHandler : MonoBehaviour
{
    void OnEnable()
    {
        GameNotification.scoreUpdate += OnScoreUpdate;
        GameNotification.comboFinish += OnComboUpdate;
    }

    void OnDisable()
    {
        GameNotification.scoreUpdate -= OnScoreUpdate;
        GameNotification.comboFinish -= OnComboUpdate;
    }    

    private void OnScoreUpdate( int score )
    {
        
    }

    private void OnComboUpdate( int combo )
    {
        
    }
}
