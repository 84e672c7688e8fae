/*
 * Relays game events to listeners through static events. The last instance to wake becomes
 * INSTANCE, and each of its methods raises the matching event with the given value.
 */
using UnityEngine;
using System;

public class GameNotification : MonoBehaviour 
{
    public static GameNotification INSTANCE = null;

    public static event Action<int> scoreUpdate;
    public static event Action<int> comboFinish;
    public static event Action<int> damageUpdate;
    public static event Action offTheTrack;
	
	void Awake()
	{
		INSTANCE = this;
        // Renames the GameObject to the type name, "GameNotification".
        gameObject.name = GetType().ToString();
	}

    public void ScoreUpdate(int score)
    {
        // Skips raising when nothing has subscribed, so calls are harmless with no listeners.
        if (scoreUpdate != null)
        {
            scoreUpdate.Invoke(score);
        }
    }

    public void ComboFinish(int comboValue)
    {
        if (comboFinish != null)
        {
            comboFinish.Invoke(comboValue);
        }
    }

    public void DamageUpdate(int dmgAmount)
    {
        if (damageUpdate != null)
        {
            damageUpdate.Invoke(dmgAmount);
        }
    }

    public void OffTheTrack()
    {
        if (offTheTrack != null)
        {
            offTheTrack.Invoke();
        }
    }
}
