using System.Collections.Generic;
using System.Linq;
using GameScripts;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The five heroes' skills played through the HUD buttons against the level's own enemies,
/// and the SkillSystem rules they rest on: mana, cooldown, base attack blocking and the quest count.
/// </summary>
public class HeroTests : GameTest
{
	/// <summary>A run with the hero unlocked and chosen after the tutorial, two seconds in.</summary>
	static T Run<T>(PlayerName hero) where T : SkillSystem
	{
		PlayerPrefManager.SetTutorialStep(TutorialStep.Completed);
		PlayerPrefManager.SetUnlockedPlayer(hero, true);
		PlayerPrefManager.SetChoosedPlayer(hero);
		Relaunch();
		Play("click btFight", "click btFight", "wait 2");
		return GameController.instance.player.GetComponent<T>();
	}

	/// <summary>
	/// Spawns one of the level's melee platforms so that its enemy stands dx ahead of the hero; returns the
	/// damage of each hit the enemy takes.
	/// </summary>
	static List<int> EnemyAhead(float dx, string platformName = "PlatformMelee")
	{
		LevelManager level = Object.FindObjectsOfType<LevelManager>()[0];
		PlatformController platform = level.listWaveSetting.SelectMany(w => w.listPlatform).First(p => p.name == platformName);
		EnemyHealth enemy = platform.GetComponentInChildren<EnemyHealth>(true);
		var hits = new List<int>();
		int last = 0;
		enemy.changeHealth = (current, max) =>
		{
			if (current < max) hits.Add(last - current);
			last = current;
		};
		float x = GameController.instance.player.transform.position.x + dx - enemy.transform.localPosition.x;
		platform.Spawn(new Vector3(x, -3f, 0f));
		return hits;
	}

	static int Active<T>() where T : Object
	{
		return Object.FindObjectsOfType<T>().Length;
	}

	static PanelGamePlay Hud
	{
		get { return GamePlayUIController.instance.pnlGamePlay; }
	}

	[Fact]
	public void RavenTideAndGhostShipHitAndEnd()
	{
		RavenSkillSystem skills = Run<RavenSkillSystem>(PlayerName.Raven);
		SkillData data = skills.skillData;
		List<int> hits = EnemyAhead(5f);
		Play("click btBaseAttack", "wait 0.6", "click btSkill1", "click btBaseAttack", "wait 0.3");
		Assert.Equal(new[] { data.baseAttack.damage, data.skill1.damage }, hits);

		Play("wait 5");
		hits = EnemyAhead(4f, "PlatformMelee2");
		Play("click btBaseAttack", "wait 0.3");
		Assert.Equal(new[] { data.baseAttack.damage }, hits);

		hits = EnemyAhead(8f);
		Play("click btSkill2", "wait 2");
		Assert.Equal(new[] { data.skill2.damage }, hits);
		Play("wait 3");
		Assert.False(skills.projectileSkill2.gameObject.activeSelf);
	}

	[Fact]
	public void EdgerFuryAndFlashHitAndEnd()
	{
		Char1SkillSystem skills = Run<Char1SkillSystem>(PlayerName.Edger);
		List<int> hits = EnemyAhead(4f);
		Play("click btSkill1", "wait 0.3");
		Assert.Equal(new[] { skills.skillData.skill1.damage }, hits);
		Play("wait 5");
		Assert.False(skills.gojAttackSkill1.activeSelf);

		hits = EnemyAhead(12f, "PlatformMelee2");
		Play("click btSkill2", "wait 1.5");
		Assert.Equal(new[] { skills.skillData.skill2.damage }, hits);
		Play("wait 5");
		Assert.Equal(0, Active<Char1Skill2>());
	}

	[Fact]
	public void ThorWrathAndChainHitAndEnd()
	{
		Char2SkillSystem skills = Run<Char2SkillSystem>(PlayerName.Thor);
		SkillData data = skills.skillData;
		List<int> hits = EnemyAhead(7f);
		Play("click btSkill2", "wait 1");
		Assert.Equal(new[] { data.skill2.damage }, hits);
		Play("wait 2.5");
		Assert.Equal(17f, skills.prefabSkill2.tfCloud1.localPosition.x, 3);

		// Out of the base attack's reach: only the chain gets there.
		hits = EnemyAhead(7f, "PlatformMelee2");
		Play("click btSkill1", "click btBaseAttack", "wait 0.5");
		Assert.Equal(new[] { data.skill1.damage }, hits);
		Play("wait 5");
		hits = EnemyAhead(3.5f);
		Play("click btBaseAttack", "wait 0.3");
		Assert.Equal(new[] { data.baseAttack.damage }, hits);

		// Mana for a second Wrath from base-attack hits; it strikes the enemy that the first one struck last.
		skills.playerStatus.ApplyEffect(PlayerEffectType.ProtectBySkill);
		for (int i = 0; i < 13; i++)
		{
			EnemyAhead(3.5f);
			Play("click btBaseAttack", "wait 0.5");
		}
		hits = EnemyAhead(7f);
		Play("click btSkill2", "wait 1");
		Assert.Equal(new[] { data.skill2.damage }, hits);
	}

	[Fact]
	public void KenshinCloneAndShurikenHitAndEnd()
	{
		DominoSkillSystem skills = Run<DominoSkillSystem>(PlayerName.Kenshin);
		Play("click btSkill1", "wait 1");
		Assert.True(skills.prefabskill1.gameObject.activeSelf);
		// Beyond the hero's own reach: the clone running ahead copies the attack.
		List<int> hits = EnemyAhead(7.5f);
		Play("click btBaseAttack", "wait 0.3");
		Assert.Equal(new[] { skills.skillData.baseAttack.damage }, hits);
		Play("wait 5.5");
		Assert.False(skills.prefabskill1.gameObject.activeSelf);

		hits = EnemyAhead(6f, "PlatformMelee2");
		Play("click btSkill2", "wait 0.5");
		Assert.Equal(new[] { skills.skillData.skill2.damage }, hits);
		Play("wait 3");
		Assert.Equal(0, Active<DominoSkill2>());
	}

	[Fact]
	public void WorgenRageAndFeastHitAndEnd()
	{
		WorgenSkillSystem skills = Run<WorgenSkillSystem>(PlayerName.Worgen);
		List<int> hits = EnemyAhead(4f);
		Play("click btSkill1", "wait 0.3");
		Assert.True(skills.skill1.gameObject.activeSelf);
		Assert.False(skills.playerController.enabled);
		Play("click btBaseAttack", "wait 0.5");
		Assert.Equal(new[] { skills.skillData.skill1.damage }, hits);
		Play("wait 5");
		Assert.False(skills.skill1.gameObject.activeSelf);
		Assert.True(skills.playerController.enabled);

		hits = EnemyAhead(4f, "PlatformMelee2");
		Play("click btSkill2", "wait 1.5");
		Assert.Equal(new[] { skills.skillData.skill2.damage }, hits);
		Play("wait 2");
		Assert.Equal(0, Active<WorgenSkill2>());
	}

	[Fact]
	public void SkillManaIsSpentRefusedWhenShortAndRefilled()
	{
		Run<Char1SkillSystem>(PlayerName.Edger);
		int uses = 0;
		QuestManager.modifyPropertyValue += (name, type, value) =>
		{
			if (name == TrackingPropertyName.UsingSkillCount) uses += value;
		};
		Assert.True(Hud.btSkill1.interactable && Hud.btSkill2.interactable);

		Play("click btSkill2", "wait 6");
		Assert.Equal(1, uses);
		Assert.True(QuestManager.instance.currentTrackingQuest.listSubQuest[2].isComplete);
		Assert.False(Hud.btSkill2.interactable);
		Assert.Equal(0, Active<Char1Skill2>());

		// Short of mana, the press that the button (or a key) sends does nothing.
		InputController.OnClickBt2();
		Play("wait 0.1");
		Assert.Equal(1, uses);
		Assert.Equal(0, Active<Char1Skill2>());

		// Mana comes back at 2 a second and 10 a base-attack hit (cost 150).
		float before = Hud.imgOverlaySkill2.fillAmount;
		Play("wait 1");
		Assert.InRange(Hud.imgOverlaySkill2.fillAmount - before, 0.0125f, 0.0142f);
		List<int> hits = EnemyAhead(3f);
		before = Hud.imgOverlaySkill2.fillAmount;
		Play("click btBaseAttack", "wait 0.3");
		Assert.Single(hits);
		Assert.InRange(Hud.imgOverlaySkill2.fillAmount - before, 0.07f, 0.0714f);

		// Each skill keeps its own mana.
		Play("click btSkill1");
		Assert.Equal(2, uses);
	}

	[Fact]
	public void BaseAttackWaitsForItsCooldownAndForASkillThatForbidsIt()
	{
		Run<DominoSkillSystem>(PlayerName.Kenshin);
		List<int> hits = EnemyAhead(4.5f);
		Play("click btBaseAttack", "wait 0.3");
		Assert.Single(hits);
		Assert.False(Hud.btBaseAttack.interactable);
		InputController.OnClickBt0();
		Play("wait 0.25");
		Assert.Single(hits);
		Assert.True(Hud.btBaseAttack.interactable);
		Play("click btBaseAttack", "wait 0.3");
		Assert.Equal(2, hits.Count);

		// Shuriken (skill 2) forbids the base attack while it lasts.
		Play("wait 0.5", "click btSkill2", "wait 2.5");
		Assert.False(Hud.btBaseAttack.interactable);
		Play("wait 0.6");
		Assert.True(Hud.btBaseAttack.interactable);
	}
}
