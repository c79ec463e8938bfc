/*
 * Shows a random quote on a loading screen while the next level's scene loads in the background.
 * Start picks the quote, begins the async load, fades the music down and lengthens the minimum
 * display time by the quote's word count. Update then drives the progress slider and lets the
 * scene activate once the minimum time has passed and loading has reached 0.9. When
 * skipLoadingLevel is set, activation is allowed from the start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class TweetLoadingScreenMngr : MonoBehaviour
{
    

    /// <summary>
    /// Taken from this object's own Text component in Start.
    /// </summary>
    private Text _tweet;
    public Slider _loading;

    private MusicManager _music;


    /// <summary>
    /// Base time in seconds; AdjustLoadingTime adds 0.18 s for each word of the chosen quote.
    /// </summary>
    public float minimumLoadingTime = 2;    

    AsyncOperation sceneLoadingOp;
    private float timer;

    private string[] tweets = new string[17] { "The concept of global warming was created by and for the Chinese in order to make U.S. manifacturing non-competitive.",
                                                   "I have never seen a thin person drinking Diet Coke.",
                                                   "#MakeAmericaGreatAgain.",
                                                   "The OSCARS were a great night for Mexico & why not - they are ripping off the US more than almost any other nation.",
                                                   "I love the Mexican people, but Mexico is not our friend. They're killing us at the border and they're killing us on jobs and trade. FIGHT!",
                                                   "You have people coming in and i'm not just saying Mexicans, i'm talking about people that are from all over that are killers and rapists and they're coming into this  country.",
                                                   "The Mexican government is much smarter, much sharper, much more cunning. And they send the bad ones over because they don't want to pay for them. They don't want to take care of them.",
                                                   "Jeb Bush has to like the Mexican Illegals because of his wife.",
                                                   "Sadly, the overwhelming amount of violent crime in our major cities is committed by blacks and hyspanics - a tough subject - must be discussed.",
                                                   "I would like to extend my best wishes to all, even the haters and losers, on this special date, September 11th.",
                                                   "If Hillary Clinton can't satisfy her husband what makes her think she can satisfy America?",
                                                   "My grandparents didn't come to America all the way from Germany just to see it get taken over by immigrants. Not on my watch.",
                                                   "...Hopefully we will never have to use this power, but there will never be a time that we are not the most powerful nation in the world!",
                                                   "Mexico will pay for the wall!",
                                                   "Eventually, but at a later date so we can get started early, Mexico will be paying, in some form, for the badly needed border wall.",
                                                   "Mexico was just ranked the second deadliest country in the world, after only Syria. Drug trade is largely the cause. We will BUILD THE WALL!",
                                                   "With Mexico being one of the highest crime Nations in the world, we must have THE WALL. Mexico will pay for it through reimbursement/other.",                                                        
                                                };

    

    void Start()
    {
        timer = 0;
        _tweet = this.GetComponent<Text>();
        // The integer overload of Random.Range excludes its upper bound, so any index from 0 to 16
        // can be picked.
        _tweet.text = tweets[Random.Range(0, tweets.Length)];
        _loading.value = 0;

        
        // The scene name is LvlScene_ followed by the current level, for example LvlScene_3.
        sceneLoadingOp = SceneManager.LoadSceneAsync("LvlScene_" + Lvl.LevelInfos.currentLevel);
        if (Lvl.LevelInfos.skipLoadingLevel)
        {
            
            // The scene may activate as soon as it has loaded, without waiting for the minimum
            // time.
            sceneLoadingOp.allowSceneActivation = true;
        }
        else
        {
            sceneLoadingOp.allowSceneActivation = false;
        }

        // Music manager
        _music = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
        _music.FadeOut(-15);
        
        
        AdjustLoadingTime();
    }

    // Check for how much time
    void AdjustLoadingTime()
    {
        char[] delimiters = new char[] { ' ', '\r', '\n' };
        // Example: a 10-word quote with the default 2 s gives 2 + 0.18 × 10 = 3.8 s. Empty entries
        // are dropped, so double spaces and line breaks add no words.
        minimumLoadingTime += 0.18f * (_tweet.text.Split(delimiters,
                             System.StringSplitOptions.RemoveEmptyEntries).Length);
    }

    

    /// <summary>
    /// The slider moves from 0.55 to 1 using the smaller of the load progress and the elapsed
    /// fraction of the minimum time; for example, progress 0.9 at 1.9 s of 3.8 s gives t = 0.5 and
    /// a value of 0.775.
    /// </summary>
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > minimumLoadingTime)
        {
            // Unity's async load stops at 0.9 while allowSceneActivation is false, so 0.9 means
            // the scene is loaded and waiting to activate.
            if (sceneLoadingOp.progress >= 0.9f)
            {
                sceneLoadingOp.allowSceneActivation = true;
                _music.FadeIn();
            }
        }


        // From 0.55 since this slider has values ranging from -0.45 to 0.55 ( mirror of 0.45 )
        _loading.value = Mathf.Lerp(0.55f, 1, Mathf.Min(sceneLoadingOp.progress, timer/minimumLoadingTime));
        
        
    }
}
