/*
 * Holds a skill's name and base damage, and keeps its upgrade level in PlayerPrefs under a key
 * built from the skill name.
 */
using UnityEngine;

namespace GameScripts
{
	[System.Serializable]
	public abstract class BaseSkillInfo {
		public SkillName skillName;
		public int originDamage = 1;
		public int damage { get { return originDamage;} }

		int _upgradeNumber = -1;
		public int upgradeNumber {
			get {
				// -1 means not loaded yet; a missing key reads as 0.
				if(_upgradeNumber < 0) {
					_upgradeNumber = PlayerPrefs.GetInt(string.Format("{0}upgradeNumber", skillName));
				}
				return _upgradeNumber;
			}
			set {
				_upgradeNumber = value;
				PlayerPrefs.SetInt(string.Format("{0}upgradeNumber", skillName), value);
				PlayerPrefs.Save();
			}
		}
	}
}
