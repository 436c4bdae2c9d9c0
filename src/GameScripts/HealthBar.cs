/*
 * Shows health as an image fill between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
	public class HealthBar : MonoBehaviour
	{
		public Image imgHealthBar;
		private void Start()
		{
			imgHealthBar.fillAmount = 1;
		}

		public void UpdateHealth(int currentHealth, int originHealth)
		{
			// The float cast avoids integer division, so 3 of 5 gives 0.6 instead of 0.
			imgHealthBar.fillAmount = (float) currentHealth / originHealth;
		}
	}
}
