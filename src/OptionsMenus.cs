/*
 * Caches UI objects found by name under the scene object 2D, so the options controls can show,
 * hide and restyle them. Each property searches on first read and keeps the reference in a static
 * field. Unity's null check on a destroyed object makes the next read search again, for example
 * after a scene reload. The floor and arena button accessors search one level deeper, under
 * MainCanvas and ArenaOptionCanvas. A missing name throws on the .gameObject access rather than
 * returning null.
 */
using UnityEngine;
using UnityEngine.UI;

public static class OptionsMenus {
    // Put common Canvas game objects here since we only ever save and restore values when these Canvases load.
    
    private static Button floorChangeButton = null;
    /// <summary>
    /// Write-only: assigning a sprite sets it as overrideSprite on the FloorButton image, finding
    /// that Button on first use.
    /// </summary>
    public static Sprite FloorChangeButton {
        set {
            if (floorChangeButton == null) {
                floorChangeButton = OptionsMenus.MainCanvas.transform.FindChild("Panel/FloorButton").gameObject.GetComponent<Button>();
            }
            floorChangeButton.image.overrideSprite = value;
        }
    }

    /// <summary>
    /// Cached apart from the Button above, though both come from the same Panel/FloorButton object.
    /// </summary>
    private static GameOptionsButtonScript floorChangeButtonScript;
    public static GameOptionsButtonScript FloorChangeButtonScript {
        get {
            if (floorChangeButtonScript == null) {
                floorChangeButtonScript = OptionsMenus.MainCanvas.transform.FindChild("Panel/FloorButton").gameObject.GetComponent<GameOptionsButtonScript>();
            }
            return floorChangeButtonScript;
        }
    }

    private static ArenaSizeOptionsButtonScript arenaSizeButtonScript;
    public static ArenaSizeOptionsButtonScript ArenaSizeButtonScript {
        get {
            if (arenaSizeButtonScript == null) {
                // Found under the arena options canvas, not the main one.
                arenaSizeButtonScript = OptionsMenus.ArenaOptionCanvas.transform.FindChild("Panel/ArenaButton").gameObject.GetComponent<ArenaSizeOptionsButtonScript>();
            }
            return arenaSizeButtonScript;
        }
    }


    private static GameObject mainCanvas;
    /// <summary>
    /// GameObject.Find sees only active objects, so 2D must be active on first read; FindChild also
    /// finds inactive children, which lets hidden canvases be cached.
    /// </summary>
    public static GameObject MainCanvas { 
        get { 
            if (mainCanvas == null) { 
                mainCanvas = GameObject.Find("2D").transform.FindChild("Canvas").gameObject; 
            }
            return mainCanvas; 
        } 
    } 

    private static GameObject optionsCanvas;
    /// <summary>
    /// OptionsScript hides and shows this canvas when moving between the main screen and the
    /// sub-menus.
    /// </summary>
    public static GameObject OptionsCanvas { 
        get { 
            if (optionsCanvas == null) { 
                optionsCanvas = GameObject.Find("2D").transform.FindChild("OptionsCanvas").gameObject; 
            }
            return optionsCanvas; 
        } 
    } 

    private static GameObject arenaCanvas;
    public static GameObject ArenaOptionCanvas { 
        get { 
            if (arenaCanvas == null) { 
                arenaCanvas = GameObject.Find("2D").transform.FindChild("ArenaOptionsCanvas").gameObject; 
            }
            return arenaCanvas; 
        } 
    } 

    private static GameObject scoringCanvas;
    public static GameObject ScoringOptionCanvas { 
        get { 
            if (scoringCanvas == null) { 
                scoringCanvas = GameObject.Find("2D").transform.FindChild("ScoringOptionCanvas").gameObject; 
            }
            return scoringCanvas; 
        } 
    } 

    private static GameObject gameTimeOptionCanvas;
    /// <summary>
    /// The name searched in the scene is TimeOptionCanvas, which differs from the property name.
    /// </summary>
    public static GameObject GameTimeOptionCanvas { 
        get { 
            if (gameTimeOptionCanvas == null) { 
                gameTimeOptionCanvas = GameObject.Find("2D").transform.FindChild("TimeOptionCanvas").gameObject; 
            }
            return gameTimeOptionCanvas; 
        } 
    } 

    private static GameObject randomEventOptionCanvas;
    public static GameObject RandomEventOptionCanvas { 
        get { 
            if (randomEventOptionCanvas == null) { 
                randomEventOptionCanvas = GameObject.Find("2D").transform.FindChild("RandomEventOptionCanvas").gameObject; 
            }
            return randomEventOptionCanvas; 
        } 
    } 

    private static GameObject ballsOptionCanvas;
    /// <summary>
    /// Init in OptionsScript fills this canvas's Panel with ball checkboxes.
    /// </summary>
    public static GameObject BallsOptionCanvas {
        get {
            if (ballsOptionCanvas == null) {
                ballsOptionCanvas = GameObject.Find("2D").transform.FindChild("BallsOptionCanvas").gameObject;
            }
            return ballsOptionCanvas;
        }
    }

    private static GameObject cpuOptionCanvas;
    public static GameObject CpuOptionCanvas {
        get {
            if (cpuOptionCanvas == null) {
                cpuOptionCanvas = GameObject.Find("2D").transform.FindChild("CpuOptionCanvas").gameObject;
            }
            return cpuOptionCanvas;
        }
    }

    private static GameObject challengeCpuOptionCanvas;
    /// <summary>
    /// Challenge, practice and free-for-all modes each open their own canvas from
    /// OptionsScript.OpenOptions.
    /// </summary>
    public static GameObject ChallengeCpuOptionCanvas {
        get {
            if (challengeCpuOptionCanvas == null) {
                challengeCpuOptionCanvas = GameObject.Find("2D").transform.FindChild("ChallengeCpuOptionCanvas").gameObject;
            }
            return challengeCpuOptionCanvas;
        }
    }

    private static GameObject practiceCpuOptionCanvas;
    public static GameObject PracticeCpuOptionCanvas {
        get {
            if (practiceCpuOptionCanvas == null) {
                practiceCpuOptionCanvas = GameObject.Find("2D").transform.FindChild("PracticeCpuOptionCanvas").gameObject;
            }
            return practiceCpuOptionCanvas;
        }
    }

    private static GameObject freeForAllOptionCanvas;
    public static GameObject FreeForAllOptionCanvas {
        get {
            if (freeForAllOptionCanvas == null) {
                freeForAllOptionCanvas = GameObject.Find("2D").transform.FindChild("FreeForAllOptionCanvas").gameObject;
            }
            return freeForAllOptionCanvas;
        }
    }

    private static GameObject optionsButton;
    public static GameObject OptionsButton {
        get {
            if (optionsButton == null) {
                // Looked up directly under 2D, like the canvases.
                optionsButton = GameObject.Find("2D").transform.FindChild("OptionsButton").gameObject;
            }
            return optionsButton;
        }
    }
}
