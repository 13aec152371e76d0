/*
 * Plays the startup logo sequence as a state machine stepped in Update, then loads resources and
 * the title scene. Start forces the first state and makes the Fade object opaque white. Each state
 * moves on after a timer or an alpha threshold, and Escape skips ahead.
 */
using UnityEngine;

public class LogoSceneScript : MonoBehaviour {

    SpriteRenderer nvidiaLogo;
    SpriteRenderer nvidiaLogoBG;
	float timer = 0f;
	Color clearWhite = new Color(1,1,1,0);
	Color clearBlack = new Color(0,0,0,0);
    GameObject fader;

    /// <summary>
    /// Guards GameResources.LoadAll, because the loadTitle state calls LoadResources on every frame
    /// it runs.
    /// </summary>
    bool loaded = false;

    states state = states.preSolsaBex;

	enum states
	{
		shieldLogo,
		preSolsaBex,
		tippingFadeIn,
		solsaBexLogo,
		tippingFadeOut,
		loadTitle
	}

    public void LoadResources()
    {
        if (!loaded)
        {
            loaded = true;
            GameResources.LoadAll();
        }
    }

	void Start () 
    {	
		// Overrides the field's preSolsaBex default, so the first logo and its background are
		// always looked up here; the fade states rely on that background renderer.
		state = states.shieldLogo;

        fader = transform.Find("Fade").gameObject;
        fader.transform.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);

		switch(state)
		{
			case states.shieldLogo:
                nvidiaLogo = GameObject.Find("NVIDJA").GetComponent<SpriteRenderer>();
                nvidiaLogoBG = GameObject.Find("BG-NVIDJA").GetComponent<SpriteRenderer>();

                nvidiaLogo.enabled = true;
				break;
			case states.preSolsaBex:
				break;
		}
	}
	
	
	void Update () 
    {
		switch(state) 
		{
			case states.shieldLogo:
                // Escape jumps the timer to 4 s, so the logo hides at once and the state moves on
                // half a second later.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    timer = 4f;
                }

                timer+= Time.deltaTime;

                if (timer > 4f)
                {
                    nvidiaLogo.enabled = false;
					if(timer > 4.5f)
					{
						timer = 0;
						state = states.preSolsaBex;
					}
				}
				break;
			case states.preSolsaBex:

                if (nvidiaLogo != null)
                {
                    nvidiaLogo.enabled = false;
                }

                state = states.tippingFadeIn;
				timer = 0;
				break;
			case states.tippingFadeIn:
				Camera.main.transform.Translate(Vector3.forward * Time.deltaTime * .2f);
                timer += Time.deltaTime;
                // Each frame the background colour moves 1.4 × deltaTime of the way toward
                // transparent black, so alpha falls smoothly; the next state starts below 0.02.
                nvidiaLogoBG.color = Color.Lerp(nvidiaLogoBG.color, clearBlack, Time.deltaTime * 1.4f);
                if (nvidiaLogoBG.color.a < 0.02f)
                {
                    state = states.solsaBexLogo;
                }
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    state = states.loadTitle;
                }
				break;
			case states.solsaBexLogo:
				Camera.main.transform.Translate(Vector3.forward * Time.deltaTime * .2f);
                // The timer is not reset after the fade-in, so time spent fading in counts toward
                // this 4 s.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    timer = 4;
                }

                timer += Time.deltaTime;
                if (timer > 4f)
                {
                    state = states.tippingFadeOut;
                }
				break;
			case states.tippingFadeOut:
				Camera.main.transform.Translate(Vector3.forward * Time.deltaTime * .8f);
                // Fades the background back toward opaque black; once alpha passes 0.9 the title
                // loads.
                nvidiaLogoBG.color = Color.Lerp(nvidiaLogoBG.color, Color.black, Time.deltaTime * 1.4f);
                if (nvidiaLogoBG.color.a > 0.9f)
                {
                    state = states.loadTitle;
                }
				break;
			case states.loadTitle:
                LoadResources();
                Application.LoadLevel((int)GameGlobal.SceneIds.Title);
				break;
		}
	}
}
