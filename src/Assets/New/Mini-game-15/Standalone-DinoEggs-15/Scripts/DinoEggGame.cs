/*
 * Runs a round-based egg-picking game. Each round picks a target egg type, places a random number
 * of eggs of that type at shuffled positions among eggs of other types, and names the target with
 * a voice clip. The player clicks eggs to toggle their selection, then presses the check button. A
 * wrong selection costs a life; a right one opens the target eggs, clears every egg and fades into
 * the next round. canClick blocks input from a right answer or a loss until the fade screen
 * reports INVISIBLE, and its OVEREND event removes the opened eggs and builds the next level.
 */
using UnityEngine;
using System.Collections;
using EduUtils.Visual;
using System.Collections.Generic;
using EduUtils.Visual.FadeScreen;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Common;
using Scripts.Interface;
using Games.Game18;
using EduUtils.Sound;

namespace Games.Game2
{
	public class DinoEggGame : MainGameScript<int>
	{

		public AudioClip goodFXClip;
		public AudioClip badFXClip;
		/// <summary>
		/// Indexed by egg type, the same index as eggPrefab.children, so clip order must match
		/// child order.
		/// </summary>
		public AudioClip[] Clips;

		public ParticleSystemCleaner starsFX;
		public ParticleSystemCleaner poofFX;

		/// <summary>
		/// One egg is spawned per position each round, so this length is the egg count.
		/// </summary>
		public Transform[] eggsOPositions;
		public GameObject checkButton;
		public ObjectSequence openEggPrefab;
		public DinoEgg eggPrefab;

		public GameObject relistenButton;

		/// <summary>
		/// The game is won once currentRound, raised at the end of HideAllEggs, reaches this value.
		/// </summary>
		public int rounds;
		[ReadOnly]
		public int currentRound;

		/// <summary>
		/// Stays -1 until ShowLevel picks a type; after that it indexes eggPrefab.children and
		/// SoundClips.
		/// </summary>
		private int currentSelectedEggType = -1;

		/// <summary>
		/// Both bounds are inclusive: with min 2 and max 4, Random.Range(2, 5) yields 2, 3 or 4
		/// target eggs.
		/// </summary>
		public int goodEggsMin;
		public int goodEggsMax;

		public LifeHUD lifeHUD;

		FadeScreen FSCreen;

		Randomizer eggTypeRandom;

		private List<ObjectSequence> spawnedEggs;
		private List<ObjectSequence> spawnedOpenEggs;

		private SoundManager sManager;

		private bool canClick = true;

		private SoundClip GoodFXSoundClip;
		private SoundClip BadFXSoundClip;
		private List<SoundClip> SoundClips;

		private int spawnedGoodEggs = -1;


		public void Start()
		{
            SoundManager.reset();

            sManager = SoundManager.getInstance();
            GoodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
            BadFXSoundClip = sManager.addSound(badFXClip, "SFX");
            SoundClips = sManager.addSounds(Clips, "VOICE");

			eggTypeRandom = new Randomizer(eggPrefab.children, false);

			FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");

			FSCreen.FadeEvent += FSCreen_FadeEvent;

			checkButton.AddComponent<MouseEventSystem>().MouseEvent += DoCheck;
			relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

			ShowLevel();
		}

		private void DoCheck(GameObject target, MouseEventType type)
		{
			if (type != MouseEventType.CLICK)return;
		    if (!canClick)
		        return;
			// The answer fails if any target egg is left unselected or any other egg is selected;
			// selecting two of three target eggs therefore fails.
			if (HasGoodUnselectedEggs() || GetBadSelected() != null)
			{//Ha itt olyan ami meg van selectelive s nem ez volt az eredeti!!	
				// Above zero, the round goes on and the selections are cleared for a retry; at
				// zero, input is locked and a loss is reported.
				if (lifeHUD.decreaseLifes() > 0)
				{
					Debug.Log("BAD....Has unselected good eggs!");

				    BadFXSoundClip.Play();
				    // HideBorder is also how OnEggClick deselects an egg, so this clears every
				    // selection.
				    UnselectAll();

				}
				else
				{
					canClick = false;
					die(GameOutcome.Loose);
				}
				return;
			}

			// Stays false through the opening, the hiding and the fade, until FSCreen_FadeEvent
			// sees INVISIBLE.
			canClick = false;
		    Debug.Log("GOOD!");
		    GoodFXSoundClip.Play();
		    Instantiate(starsFX, target.transform.position, Quaternion.identity);

		    StartCoroutine(OpenEggs());
		}

		/// <summary>
		/// Replaces each target egg with an open egg 0.1 s apart and keeps the open eggs for
		/// removal at the fade's OVEREND; the destroyed eggs are then skipped by HideAllEggs.
		/// </summary>
		IEnumerator OpenEggs()
		{
			float delay = 0.1f;
			// Scans the whole scene, so it relies on only this round's eggs existing.
			DinoEgg[] children = FindObjectsOfType<DinoEgg>();

			foreach (DinoEgg curEgg in children)
			{
				if (curEgg.isGoodEgg)
				{
					Instantiate(starsFX, curEgg.transform.position, Quaternion.identity);
					spawnedOpenEggs.Add(Instantiate(openEggPrefab, curEgg.transform.position, Quaternion.identity));
					Destroy(curEgg.gameObject);
					yield return new WaitForSeconds(delay);
				}
			}

			yield return new WaitForSeconds(1f);

			StartCoroutine(HideAllEggs());
		}

		private bool HasGoodUnselectedEggs()
		{
			DinoEgg[] children = FindObjectsOfType<DinoEgg>();

			foreach (DinoEgg curEgg in children)
			{
				if (curEgg.isGoodEgg)
				{
					if (!curEgg.selected)
					{
						return true;
					}
				}
			}

			return false;
		}


		private DinoEgg GetBadSelected()
		{
		    DinoEgg[] children = FindObjectsOfType<DinoEgg>();

			foreach (DinoEgg curEgg in children)
			{
				if (curEgg.selected)
				{
					if (!curEgg.isGoodEgg)
					{
						return curEgg;
					}

				}
			}

			return null;
		}

		private void UnselectAll()
		{
			DinoEgg[] children = FindObjectsOfType<DinoEgg>();

			foreach (DinoEgg curEgg in children)
			{
				curEgg.HideBorder();
			}
		}

		/// <summary>
		/// Replays the target's voice clip only when it isn't already playing, so repeated clicks
		/// don't overlap it.
		/// </summary>
		private void DoRelisten(GameObject target, MouseEventType type)
		{
            if (type != MouseEventType.CLICK)return;

		    if (!canClick)
		        return;

		    if (!sManager.IsPlaying(SoundClips[currentSelectedEggType]))
		    {
		        sManager.Play(SoundClips[currentSelectedEggType]);
		    }

			Debug.Log("Asking for: " + eggPrefab.children[currentSelectedEggType].name);

		}

		private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
		{
			if (state == FadeState.INVISIBLE)
			{
				canClick = true;
			}
			else if (state == FadeState.OVEREND)
			{
				// Open eggs outlive HideAllEggs and are removed only here, while the screen is
				// covered.
				foreach (var openEgg in spawnedOpenEggs)
				{
					Destroy(openEgg.gameObject);
				}

				ShowLevel();
			}
		}

		private void ShowLevel()
		{
			// Fresh lists each round; the previous round's eggs are destroyed in HideAllEggs.
			spawnedEggs = new List<ObjectSequence>();
			spawnedOpenEggs = new List<ObjectSequence>();

			currentSelectedEggType = eggTypeRandom.getRandom(false);

			spawnedGoodEggs = Random.Range(goodEggsMin, goodEggsMax + 1);

			Randomizer randSpawnedEggs = new Randomizer(eggPrefab.children, false);
			// Other eggs draw from every type except the target; when the pool runs out it is
			// reset and the target is blocked again.
			randSpawnedEggs.randomRule.addBlock(currentSelectedEggType); //blokkolni a keresett eggtpust

			// One randomizer per egg type chooses the inner child of each egg's saved
			// ObjectSequence; since it is indexed by CurrentChildIndex, each egg type index must
			// be below 3.
			Randomizer[] randomizers = new Randomizer[3];

			for (int i = 0; i < 3; i++)
			{
				randomizers[i] = new Randomizer(eggPrefab.GetSavedComponentAt<ObjectSequence>(i).children, true);
			}

			// The positions are shuffled, and then the first spawnedGoodEggs of them get the
			// target type. With 6 positions and 2 good eggs, i = 0 and 1 are targets, and i = 2 to
			// 5 get other types.
			ArrayUtils.randomize(ref eggsOPositions);

			for (int i = 0; i < eggsOPositions.Length; i++)
			{
				DinoEgg NewEgg;

				NewEgg = Instantiate(eggPrefab, eggsOPositions[i].position, Quaternion.identity);

				if (i < spawnedGoodEggs)
				{
					NewEgg.isGoodEgg = true;
					NewEgg.setCurrentChildIndex(currentSelectedEggType);
				}
				else
				{
					if (!randSpawnedEggs.randomRule.hasNumbersLeft())
					{
						randSpawnedEggs.randomRule.Reset();
						randSpawnedEggs.randomRule.addBlock(currentSelectedEggType); //blokkolni a keresett eggtpust
					}
					NewEgg.setCurrentChildIndex(randSpawnedEggs.getRandom(false));
				}
				NewEgg.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnEggClick;

				//a randomizerek alapjan az tojások belsejének tárolt komponenesének a sorrendjét átadjuk

				NewEgg.GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(randomizers[NewEgg.CurrentChildIndex].getRandom(false));

				spawnedEggs.Add(NewEgg);
			}

			SoundClips[currentSelectedEggType].Play();
			Debug.Log("Asking for: " + eggPrefab.children[currentSelectedEggType].name);
		}

		/// <summary>
		/// Toggles the egg's selection by its selected flag; it is ignored while input is locked.
		/// </summary>
		private void OnEggClick(ObjectSequence target, MouseEventType type)
		{
            if (type != MouseEventType.CLICK)
                return;
		    if (!canClick)
		        return;
		    var tobj = target.GetComponent<DinoEgg>();
		    if (tobj.selected)
		    {
		        tobj.HideBorder();
		    }
		    else
		    {
		        tobj.ShowBorder();
		    }
		}

		/// <summary>
		/// After one second, each remaining egg is replaced by a poof; the Unity null check skips
		/// the target eggs already destroyed, but the 0.1 s wait still runs for them.
		/// </summary>
		private IEnumerator HideAllEggs()
		{
			yield return new WaitForSeconds(1f);

			float delay = 0.1f;

			foreach (ObjectSequence curEgg in spawnedEggs)
			{
				if (curEgg)
				{
					Instantiate(poofFX, curEgg.transform.position, transform.rotation);
					Destroy(curEgg.gameObject);
				}
				yield return new WaitForSeconds(delay);
			}
			yield return new WaitForEndOfFrame();

			// The round counts only after every egg is gone. Reaching rounds wins; otherwise the
			// fade leads into ShowLevel.
			currentRound++;

			if (currentRound >= rounds)
			{
				Debug.Log("END GAME!");

				die(GameOutcome.Win);
			}
			else
			{
				FSCreen.FadeInOut(0.7f, 0.5f);
			}

		}
	}
}
