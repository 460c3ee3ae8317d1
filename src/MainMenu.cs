/*
 * Draws the title screen with immediate-mode GUI and keeps player preferences in PlayerPrefs.
 * Start fills in missing defaults and destroys a tagged player and gun if it finds them. It then
 * unlocks the first level (or all of them when allOpen is set, fewer in demo builds), resets
 * gravity and time scale, and picks intro or outro music from the finished flag. OnGUI rebuilds
 * the whole layout on each GUI event: each left-hand button sets one of four panel flags and
 * clears the other three, and the open panel is drawn on the right. Settings are copied into
 * fields when their panel opens, edited there, and written out only on Apply.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MainMenu : MonoBehaviour {
		
		public bool isDemo;
		public bool allOpen;
		
		private bool mainMenu = true;
		private bool loadMenu;
		private bool optionsMenu;
		private bool controlMenu;
		private bool anchievementMenu;
		
		public GUISkin menuSkin;
		public Texture2D logo;
		public Texture2D demoLogo;
		/// <summary>
		/// Layout units are one fortieth of the screen width and height. At 1920x1080, x is 48 and
		/// y is 27, so the New Travel button is 480 by 54 pixels.
		/// </summary>
		private float x;
		private float y;
		
		private Vector2 scrollViewVector = Vector2.zero;
		
		/// <summary>
		/// These are working copies of the settings: they are loaded when Settings is pressed and
		/// committed only by Apply, and Cancel leaves them unsaved.
		/// </summary>
		private float fov;
		private float ms;
		private float mscVol;
		private float sfxVol;
		private bool fScreen = true;
		private int resX;
		private int resY;
		private bool inverted;
		private bool subtitles;
		/// <summary>
		/// Whether the resolution list is open.
		/// </summary>
		private bool show;
		
		public AudioMixer masterMixer;
		
		public AudioClip menuIntro;
		public AudioClip menuOutro;
		
		public AudioSource menuMusic;

		void Start () {
				Cursor.lockState = CursorLockMode.Confined;
				Cursor.visible = true;
				AudioListener.pause = false;
				
				// Defaults are written only when a key is missing, so values saved by Apply
				// survive later launches.
				if (!PlayerPrefs.HasKey("mouseSense")) PlayerPrefs.SetFloat("mouseSense", 6f);
				if (!PlayerPrefs.HasKey("inverted")) {
						PlayerPrefs.SetInt("inverted", 0);
						inverted = false;
				}
				if (!PlayerPrefs.HasKey("subtitles")) PlayerPrefs.SetInt("subtitles", 0);
				if (!PlayerPrefs.HasKey("fov")) PlayerPrefs.SetFloat("fov", 90);
				
				GameObject _player = GameObject.FindGameObjectWithTag(Tag.Player);
				// SpawnPlayer in GameController finds the player and gun by tag, so removing
				// leftovers here makes the next level create fresh ones.
				if (_player != null) Destroy (_player);
				
				GameObject _gun = GameObject.FindGameObjectWithTag(Tag.Gun);
				if (_gun != null) Destroy (_gun);

				// The first level is unlocked on every launch; the load panel shows a level only
				// when its flag reads 1.
				PlayerPrefs.SetInt("tft_room01", 1);
				if (allOpen) {
						PlayerPrefs.SetInt("tft_room02", 1);
						PlayerPrefs.SetInt("tft_laboratory01", 1);
						PlayerPrefs.SetInt("tft_laboratory02", 1);
						PlayerPrefs.SetInt("tft_laboratory03", 1);
						// Demo builds unlock only the first five levels, which matches the load
						// panel hiding levels 06 to 13 when isDemo is set.
						if (!isDemo) {
								PlayerPrefs.SetInt("tft_outside01", 1);
								PlayerPrefs.SetInt("tft_outside02", 1);
								PlayerPrefs.SetInt("tft_return01", 1);
								PlayerPrefs.SetInt("tft_return02", 1);
								PlayerPrefs.SetInt("tft_return03", 1);
								PlayerPrefs.SetInt("tft_core01", 1);
								PlayerPrefs.SetInt("tft_core02", 1);
								PlayerPrefs.SetInt("tft_core03", 1);
						}
				}
				
				// Restores default downward gravity and normal time, since GamePause sets time
				// scale to zero and Respawn assigns saved gravity.
				Physics.gravity = new Vector3 (0, -9.81f, 0);
				Time.timeScale = 1;

				// Seeding finished with 0 means the intro clip plays on a first run; New Travel
				// also resets it to 0.
				if (!PlayerPrefs.HasKey("finished")) PlayerPrefs.SetInt("finished", 0);
				if (PlayerPrefs.GetInt("finished") == 1) {
						menuMusic.clip = menuOutro;
				} else {
						menuMusic.clip = menuIntro;
				}
				menuMusic.Play();
		}

		void OnGUI () {
				if (mainMenu) {
						// These are recomputed on each call, so the layout follows window resizes.
						x = Screen.width / 40f;
						y = Screen.height / 40f;
						
						
						//LOGO
						if (isDemo)
								GUI.Label (new Rect (0, 0, 40 * x, 15 * y), demoLogo, menuSkin.label);
						else
								GUI.Label (new Rect (0, 0, 40 * x, 15 * y), logo, menuSkin.label);
						
						
						/* NEW TRAVEL */
						
						menuSkin.button.fontSize = (int)(0.75 * y);
						// Starting over clears the respawn counter and the finished flag, so the
						// next visit to the menu plays the intro clip again.
						if (GUI.Button (new Rect (2 * x, 17 * y, 10 * x, 2 * y), "New Travel", menuSkin.button))
						{
								PlayerPrefs.SetInt("respawnCounter", 0);
								PlayerPrefs.SetInt("finished", 0);
								Application.LoadLevel ("tft_room01");
						}
						
						
						/* LOAD TRAVEL */
						
						menuSkin.customStyles[0].fontSize = (int)(0.75 * y);
						if (GUI.Button (new Rect (2 * x, 19 * y, 10 * x, 2 * y), "Load Travel", menuSkin.customStyles[0]))
						{
								loadMenu = true;
								
								anchievementMenu = false;
								controlMenu = false;
								optionsMenu = false;
						}

						
						/* SETTINGS */
						
						menuSkin.customStyles[2].fontSize = (int)(0.75 * y);
						if (GUI.Button (new Rect (2 * x, 21 * y, 10 * x, 2 * y), "Settings", menuSkin.customStyles[2]))
						{
								// Stored values are copied only when the panel opens; reading them
								// on every OnGUI call would undo slider moves before Apply.
								fov = PlayerPrefs.GetFloat("fov");
								ms = PlayerPrefs.GetFloat("mouseSense");
								if (PlayerPrefs.GetInt("inverted") == 0)
										inverted = false;
								else
										inverted = true;
								subtitles = PlayerPrefs.GetInt("subtitles") == 1;
								// Reads the mixer's current exposed values, which the sliders
								// below keep between -80 and 0.
								masterMixer.GetFloat ("mscVol", out mscVol);
								masterMixer.GetFloat ("sfxVol", out sfxVol);

								// The resolution choice starts at the current window size, so
								// pressing Apply without picking one keeps that size.
								fScreen = Screen.fullScreen;
								resX = Screen.width;
								resY = Screen.height;

								optionsMenu = true;
								
								loadMenu = false;
								anchievementMenu = false;
								controlMenu = false;
						}
						
						
						/* CONTROLS */
						
						if (GUI.Button (new Rect (2 * x, 23 * y, 10 * x, 2 * y), "Controls", menuSkin.customStyles[0]))
						{
								controlMenu = true;
								
								anchievementMenu = false;
								loadMenu = false;
								optionsMenu = false;
						}
						
						
						/* ANCHIEVEMENTS */
						
						if (GUI.Button (new Rect (2 * x, 25 * y, 10 * x, 2 * y), "Anchievements (Coming Soon)", menuSkin.customStyles[0]))
						{
								anchievementMenu = true;
								
								controlMenu = false;
								loadMenu = false;
								optionsMenu = false;
						}
						
						
						/* EXIT */
						
						menuSkin.customStyles[1].fontSize = (int)(0.75 * y);
						if (GUI.Button (new Rect (2 * x, 29 * y, 10 * x, 2 * y), "Exit", menuSkin.customStyles[1]))
								Application.Quit ();
						
						
						/* OPTIONS INTERFACE */
						
						if (optionsMenu) {
								GUI.Box (new Rect (14 * x, 16 * y, 18 * x, 18 * y), string.Empty, menuSkin.box);
								menuSkin.customStyles[5].fontSize = (int)(0.75f * y);
								GUI.Label (new Rect (15 * x, 17 * y, 4 * x, y), "Quality:", menuSkin.customStyles[5]);
								
								menuSkin.button.fontSize = (int)(0.5f * y);
								string[] names = QualitySettings.names;
								// The loop stops one short of names.Length, so the last quality
								// name gets no button. Each button sits three x units right of the
								// previous one, starting at 16x.
								for (int j = 0; j < names.Length - 1; j++)
								{
										// The quality level takes effect at once, not through
										// Apply, so Cancel does not revert it.
										if (GUI.Button (new Rect (16 * x + 3 * j * x, 18 * y, 3 * x, y), names[j], menuSkin.button))
												QualitySettings.SetQualityLevel (j, true);
								}
								
								GUI.Label (new Rect (15 * x, 20.5f * y, 4 * x, 2 * y), "Fullscreen: ", menuSkin.customStyles[5]);
								fScreen = GUI.Toggle (new Rect (19 * x, 21.25f * y, 0.75f * y, 0.75f * y), fScreen, string.Empty, menuSkin.toggle);
								
								menuSkin.horizontalSliderThumb.fixedWidth = (int)(0.75 * y);
								menuSkin.horizontalSliderThumb.fixedHeight = (int)(0.75 * y);
								menuSkin.horizontalSlider.fixedHeight = (int)(0.75 * y);
								
								GUI.Label (new Rect (15 * x, 23 * y, 6 * x, y), "Field of View: ", menuSkin.customStyles[5]);
								// Field of view is kept between 60 and 100, and mouse sensitivity
								// (below) between 4 and 8.
								fov = GUI.HorizontalSlider (new Rect (21 * x, 23 * y, 4 * x, 0.2f * y), fov, 60, 100, menuSkin.horizontalSlider, menuSkin.horizontalSliderThumb);
								// The label shows the value rounded, so for example 6.4 is
								// displayed as 6 while 6.4 is what gets stored.
								GUI.Label (new Rect (25.5f * x, 23 * y, x, y), Mathf.RoundToInt(fov).ToString(), menuSkin.customStyles[5]);
								
								GUI.Label (new Rect (15 * x, 24 * y, 6 * x, y), "Mouse Sensitivity: ", menuSkin.customStyles[5]);
								ms = GUI.HorizontalSlider (new Rect (21 * x, 24 * y, 4 * x, 0.2f * y), ms, 4, 8, menuSkin.horizontalSlider, menuSkin.horizontalSliderThumb);
								GUI.Label (new Rect (25.5f * x, 24 * y, x, y), Mathf.RoundToInt(ms).ToString(), menuSkin.customStyles[5]);
								
								GUI.Label (new Rect (15 * x, 25 * y, 4 * x, y), "Inverted: ", menuSkin.customStyles[5]);
								inverted = GUI.Toggle (new Rect (19 * x, 25.25f * y, 0.75f * y, 0.75f * y), inverted, string.Empty, menuSkin.toggle);
								
								menuSkin.customStyles[4].fontSize = (int)(1 * y);
								GUI.Label (new Rect (15 * x, 27 * y, 4 * x, y), "Music volume:", menuSkin.customStyles[5]);
								mscVol = GUI.HorizontalSlider (new Rect (21 * x, 27 * y, 4 * x, 0.2f * y), mscVol, -80, 0, menuSkin.horizontalSlider, menuSkin.horizontalSliderThumb);
								GUI.Label (new Rect (15 * x, 28 * y, 4 * x, y), "Sound volume:", menuSkin.customStyles[5]);
								sfxVol = GUI.HorizontalSlider (new Rect (21 * x, 28 * y, 4 * x, 0.2f * y), sfxVol, -80, 0, menuSkin.horizontalSlider, menuSkin.horizontalSliderThumb);
								
								GUI.Label (new Rect (15 * x, 30 * y, 4 * x, y), "Subtitles:", menuSkin.customStyles[5]);
								subtitles = GUI.Toggle (new Rect (19 * x, 30.25f * y, 0.75f * y, 0.75f * y), subtitles, string.Empty, menuSkin.toggle);
								
								
								/* APPLY */
								
								menuSkin.button.fontSize = (int)(0.75f * y);
								if (GUI.Button (new Rect (23 * x, 31.5f * y, 4 * x, 1.5f * y), "Apply", menuSkin.button))
								{
										// Applies the resolution picked in the list, or the size
										// read when the panel opened, together with the fullscreen
										// toggle.
										Screen.SetResolution (resX, resY, fScreen);
										
										// Booleans are stored as 1 or 0, matching how the Settings
										// button reads them back.
										if (inverted) 
												PlayerPrefs.SetInt("inverted", 1);
										else
												PlayerPrefs.SetInt("inverted", 0);
										
										PlayerPrefs.SetFloat("fov", fov);
										PlayerPrefs.SetFloat("mouseSense", ms);
										// Volumes go to the mixer only; nothing in this method
										// writes them to PlayerPrefs.
										masterMixer.SetFloat ("mscVol", mscVol);
										masterMixer.SetFloat ("sfxVol", sfxVol);
										
										if (subtitles)
												PlayerPrefs.SetInt("subtitles", 1);
										else
												PlayerPrefs.SetInt("subtitles", 0);
										
										// Closing the panel means the next Settings press reloads
										// every field from storage, the mixer and Screen.
										optionsMenu = false;
								}
								
								/* CANCEL */
								
								menuSkin.customStyles[1].fontSize = (int)(0.75f * y);
								if (GUI.Button (new Rect (27 * x, 31.5f * y, 4 * x, 1.5f * y), "Cancel", menuSkin.customStyles[1]))
								{
										// Cancel only hides the panel; the edited fields are
										// overwritten when Settings is next pressed.
										optionsMenu = false;
								}

								/* RESOLUTION DROPDOWN */

								GUI.Label (new Rect (15 * x, 19 * y, 6 * x, y), "Resolution: ", menuSkin.customStyles[5]);
								
								// The dropdown is drawn after Apply and Cancel, so its open list
								// appears on top of the widgets drawn before it.
								Resolution[] resolutions = Screen.resolutions;
								menuSkin.customStyles[4].fontSize = (int)(0.5f * y);
								// The toggle button has a blank caption; while the list is closed,
								// the current size is drawn over it as a label.
								if (GUI.Button (new Rect (16 * x, 20 * y, 3 * x, y), " ", menuSkin.button))
								{
										show = !show;
								}
								menuSkin.customStyles[2].fontSize = (int)(0.5f * y);
								if (show)
								{
										// The content height is one y per resolution, so the 5y
										// viewport starts scrolling once there are more than five
										// entries.
										scrollViewVector = GUI.BeginScrollView (new Rect (19.5f * x, 20 * y, 4 * x, 5 * y), scrollViewVector, new Rect (0, 0, 3.5f * x, resolutions.Length * y));
										for (int i = 0; i < resolutions.Length; i++)
										{
												// Picking a size only updates resX and resY and
												// closes the list; the screen changes on Apply.
												if (GUI.Button (new Rect (0, i * y, 3 * x, y), resolutions[i].width.ToString () + "x" + resolutions[i].height.ToString (), menuSkin.customStyles[2]))
												{
														show = false;
														resX = resolutions[i].width;
														resY = resolutions[i].height;
												}
										}
										GUI.EndScrollView ();
								}
								else
								{
										GUI.Label (new Rect (16 * x, 20 * y, 3 * x, y), resX + "x" + resY, menuSkin.customStyles[4]);
								}
						}
						
						
						/* CONTROLS INTERFACE */
						
						if (controlMenu)
						{
								GUI.Box (new Rect (14 * x, 16 * y, 18 * x, 13 * y), string.Empty, menuSkin.box);
								menuSkin.customStyles[5].fontSize = (int)(0.75 * y);
								GUI.Label (new Rect (15 * x, 17 * y, 8 * x, y), "W A S D / Arrow Keys", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 17 * y, 8 * x, y), "Move", menuSkin.customStyles[5]);
								GUI.Label (new Rect (15 * x, 18 * y, 8 * x, y), "E", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 18 * y, 8 * x, y), "Use / Activate", menuSkin.customStyles[5]);
								GUI.Label (new Rect (15 * x, 19 * y, 8 * x, y), "R", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 19 * y, 8 * x, y), "Return to checkpoint", menuSkin.customStyles[5]);
								GUI.Label (new Rect (15 * x, 20 * y, 8 * x, y), "Esc / P", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 20 * y, 8 * x, y), "Pause", menuSkin.customStyles[5]);
								GUI.Label (new Rect (15 * x, 21 * y, 8 * x, y), "Spacebar", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 21 * y, 8 * x, y), "Jump", menuSkin.customStyles[5]);
								GUI.Label (new Rect (15 * x, 22 * y, 8 * x, y), "Ctrl", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 22 * y, 8 * x, y), "Crouch", menuSkin.customStyles[5]);
								GUI.Label (new Rect (15 * x, 23 * y, 8 * x, y), "Shift", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 23 * y, 8 * x, y), "Sprint", menuSkin.customStyles[5]);
								GUI.Label (new Rect (15 * x, 24 * y, 8 * x, y), "Z", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 24 * y, 8 * x, y), "Zoom", menuSkin.customStyles[5]);
								GUI.Label (new Rect (15 * x, 25 * y, 8 * x, y), "1", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 25 * y, 8 * x, y), "Green gun (if available)", menuSkin.customStyles[5]);
								GUI.Label (new Rect (15 * x, 26 * y, 8 * x, y), "2", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 26 * y, 8 * x, y), "Yellow gun (if available)", menuSkin.customStyles[5]);
								GUI.Label (new Rect (15 * x, 27 * y, 8 * x, y), "3", menuSkin.customStyles[5]);
								GUI.Label (new Rect (23 * x, 27 * y, 8 * x, y), "Red gun (if available)", menuSkin.customStyles[5]);
						}
						
						// Uses the same inner rectangle as the load panel and draws only a titled
						// box.
						if (anchievementMenu)
						{
								menuSkin.customStyles[3].fontSize = (int)(y);
								GUI.Box (new Rect (18 * x + y, 17 * y, 20 * x - 2 * y, 20 * y), "Anchievements", menuSkin.box);
						}
						
						
						/* LOAD LEVELS MENU */
						
						if (loadMenu)
						{
								// An outer frame, plus an inset frame one y unit smaller on each
								// side.
								GUI.Box (new Rect (18 * x, 16 * y, 20 * x, 22 * y), string.Empty, menuSkin.box);
								GUI.Box (new Rect (18 * x + y, 17 * y, 20 * x - 2 * y, 20 * y), string.Empty, menuSkin.box);
								
								menuSkin.customStyles [0].fontSize = (int)(2 * y/3);
								// GetInt returns 0 for a missing key, so locked levels are left
								// out; buttons keep fixed positions, which leaves gaps in the
								// column.
								if (PlayerPrefs.GetInt ("tft_room01") == 1)
								{
										if (GUI.Button (new Rect (20 * x, 18 * y, 7 * x, 2 * y), "01 - A Strange Place", menuSkin.customStyles[0]))
										{
												Application.LoadLevel ("tft_room01");
										}
								}
								
								if (PlayerPrefs.GetInt ("tft_room02") == 1)
								{
										if (GUI.Button (new Rect (20 * x, 20 * y, 7 * x, 2 * y), "02 - Puzzle Gun", menuSkin.customStyles [0]))
										{
												Application.LoadLevel ("tft_room02");
										}
								}
								
								if (PlayerPrefs.GetInt ("tft_laboratory01") == 1)
								{
										if (GUI.Button (new Rect (20 * x, 22 * y, 7 * x, 2 * y), "03 - Man's Endeavors", menuSkin.customStyles [0]))
										{
												Application.LoadLevel ("tft_laboratory01");
										}
								}
								
								if (PlayerPrefs.GetInt ("tft_laboratory02") == 1)
								{
										if (GUI.Button (new Rect (20 * x, 24 * y, 7 * x, 2 * y), "04 - Security Breach", menuSkin.customStyles [0]))
										{
												Application.LoadLevel ("tft_laboratory02");
										}
								}
								
								if (PlayerPrefs.GetInt ("tft_laboratory03") == 1)
								{
										if (GUI.Button (new Rect (20 * x, 26 * y, 7 * x, 2 * y), "05 - Out of Time", menuSkin.customStyles [0]))
										{
												Application.LoadLevel ("tft_laboratory03");
										}
								}
								
								// Levels 06 to 13 appear only in full builds: 06 and 07 continue
								// the left column at 28y and 30y, and 08 onward form a second
								// column at 29x.
								if (!isDemo) {
										if (PlayerPrefs.GetInt ("tft_outside01") == 1)
										{
												if (GUI.Button (new Rect (20 * x, 28 * y, 7 * x, 2 * y), "06 - The Escape", menuSkin.customStyles [0]))
												{
														Application.LoadLevel ("tft_outside01");
												}
										}
										
										if (PlayerPrefs.GetInt ("tft_outside02") == 1)
										{
												if (GUI.Button (new Rect (20 * x, 30 * y, 7 * x, 2 * y), "07 - Train", menuSkin.customStyles [0]))
												{
														Application.LoadLevel ("tft_outside02");
												}
										}
										
										if (PlayerPrefs.GetInt ("tft_return01") == 1)
										{
												if (GUI.Button (new Rect (29 * x, 18 * y, 7 * x, 2 * y), "08 - Reality Check", menuSkin.customStyles [0]))
												{
														Application.LoadLevel ("tft_return01");
												}
										}
										
										if (PlayerPrefs.GetInt ("tft_return02") == 1)
										{
												if (GUI.Button (new Rect (29 * x, 20 * y, 7 * x, 2 * y), "09 - The Red", menuSkin.customStyles [0]))
												{
														Application.LoadLevel ("tft_return02");
												}
										}
										
										if (PlayerPrefs.GetInt ("tft_return03") == 1)
										{
												if (GUI.Button (new Rect (29 * x, 22 * y, 7 * x, 2 * y), "10 - Platforms", menuSkin.customStyles [0]))
												{
														Application.LoadLevel ("tft_return03");
												}
										}
										
										if (PlayerPrefs.GetInt ("tft_core01") == 1)
										{
												if (GUI.Button (new Rect (29 * x, 24 * y, 7 * x, 2 * y), "11 - The Last Lab", menuSkin.customStyles [0]))
												{
														Application.LoadLevel ("tft_core01");
												}
										}
										
										if (PlayerPrefs.GetInt ("tft_core02") == 1)
										{
												if (GUI.Button (new Rect (29 * x, 26 * y, 7 * x, 2 * y), "12 - Dawn", menuSkin.customStyles [0]))
												{
														Application.LoadLevel ("tft_core02");
												}
										}
										
										if (PlayerPrefs.GetInt ("tft_core03") == 1)
										{
												if (GUI.Button (new Rect (29 * x, 28 * y, 7 * x, 2 * y), "13 - The Machine", menuSkin.customStyles [0]))
												{
														Application.LoadLevel ("tft_core03");
												}
										}
								}
						}
				}
		}
}
