/*
 * Looks up a powerup's config entry by type, taking the first match in the config's list.
 */
using UnityEngine;

public class Powerups : MonoBehaviour
{
	private static Powerups _instance;
	public static Powerups instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
	}

	public ConfigData_Powerups_Powerup GetPowerup(PowerupType type)
	{
		return Config.powerups.powerupList.Find(powerup => powerup.type == type);
	}
}
