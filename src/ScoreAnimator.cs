/*
 * Animates a score counter and a multiplier that ranges from x1 to x3. SetScore adds points to the
 * real total, sets how fast the shown number counts up, and fills the multiplier bar, raising the
 * multiplier when the bar is full. Update steps the shown score toward the total and drains the
 * bar, so the multiplier falls back one level at a time. SetLabels splits the shown score into
 * padding zeros and digits on separate labels.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ScoreAnimator : MonoBehaviour {
    [SerializeField]
    private Text scoreText, scoreText2, zeroText, zeroText2, multiplierText, multiplierTextBG;

    [SerializeField]
    private CanvasGroup multiplierGroup;
    [SerializeField]
    private Image multiplierBar;

    /// <summary>
    /// Fill drained per frame for each multiplier level once the grace time runs out; it is not
    /// scaled by frame time.
    /// </summary>
    private const float decay = 0.005f;

    private int score;
    private int displayScore = 0, growthRate, digits = 7;
    private float multiplierDividend = 100f, fillAmount;
    private int displayMultiplier = 1, multiplier = 1;
    private float waitScaledown;

    public int fontGrowth = 20;

    private StringBuilder multiplierSb = new StringBuilder("x", 2);
    private StringBuilder scoreBuilder = new StringBuilder(8);
    private StringBuilder stringBuild = new StringBuilder(string.Empty);
    private string multiplierFormat, scoreFormat;
    private bool multiplierDecay = true;
    private int fontSize;
    /// <summary>
    /// Seconds left before the bar drains; it starts at zero and is set to 3 only when the
    /// multiplier rises.
    /// </summary>
    private float timeLimit;
    private bool decaying = false;

    // Use this for initialization
    void Start() {
        multiplierFormat = multiplierSb.GarbageFreeString();
        scoreFormat = scoreBuilder.GarbageFreeString();
        fontSize = scoreText.fontSize;
        multiplierBar.fillAmount = 0;
        multiplierText.text = "x1";
        multiplierTextBG.text = multiplierText.text;
        multiplierGroup.alpha = 0.5f;

        // Replaces the serialized mirror labels with the first child Text of each main label, so
        // both labels need that child.
        scoreText2 = scoreText.transform.GetChild(0).GetComponent<Text>();
        zeroText2 = zeroText.transform.GetChild(0).GetComponent<Text>();
        ParticleManager.instance.play2D.OnWorld("FlashPoint2D", multiplierBar.rectTransform.position, true, 20);
    }

    // Update is called once per frame
    void Update() {
        UIManager.Instance.scoreMultiplier = multiplier;
        float lerpRate = Time.deltaTime * 5f;
        if (displayScore < score) {
            zeroText.transform.localScale = Vector3.Lerp(zeroText.transform.localScale, Vector3.one * 1.35f, lerpRate * 2f);
            // Min stops the count from overshooting the real score.
            displayScore = Mathf.Min(displayScore + growthRate, score);
            SetLabels(displayScore.ToString());
            waitScaledown = 0;
        } else if (displayScore >= score) {
            // Counting resets this timer, so the zero label shrinks back only after 0.5 s without
            // counting.
            if (waitScaledown > 0.5f)
                zeroText.transform.localScale = Vector3.Lerp(zeroText.transform.localScale, Vector3.one, lerpRate);
        }
        waitScaledown += Time.deltaTime;


        if (displayMultiplier != multiplier) {
            displayMultiplier = multiplier;
            if (displayMultiplier == 1)
                multiplierGroup.alpha = 0.5f;
            else
                multiplierGroup.alpha = 1 - ((1f) / displayMultiplier);

            multiplierText.text = "x" + displayMultiplier.ToString();
            // t is multiplier / 3, so only x3 lands fully on red.
            multiplierText.color = Color.Lerp(Color.yellow * 0.5f + Color.red, Color.red, displayMultiplier / 3f);
            multiplierBar.color = new Color(multiplierText.color.r, multiplierText.color.g, multiplierText.color.b, 0.4f);
            multiplierTextBG.text = multiplierText.text;
        }

        timeLimit -= Time.deltaTime;
        if (timeLimit <= 0f) {
            multiplierBar.fillAmount -= decay * multiplier;
            // An empty bar drops the multiplier one level and refills the bar, so each level
            // drains in turn; at x1 the bar just stays empty.
            if (multiplierBar.fillAmount <= 0 && multiplier > 1) {
                multiplier--;
                multiplierBar.fillAmount = 1;
            }
        }
    }
    public void SetScore(int _score) {
        score += _score;
        // Uses only the latest award: 100 points at x2 with 0.02 s frames gives ceil(100 × 0.02) =
        // 2 per frame.
        growthRate = Mathf.CeilToInt(_score * Mathf.Clamp01(multiplier * 0.5f * Time.deltaTime));
        // Higher multipliers fill more slowly: 50 points adds 0.15 at x1 and 0.075 at x2.
        multiplierBar.fillAmount += (_score * 0.3f) / (multiplierDividend * (multiplier));
        if (multiplierBar.fillAmount >= 1f && multiplier < 3) {
            multiplier++;
            timeLimit = 3;
            multiplierBar.fillAmount = 1f;
            ParticleManager.instance.play2D.OnWorld("FlashPoint2D", multiplierBar.rectTransform.position, true, 20);
        }
    }
    private void SetLabels(string score) {
        int zeros = digits - score.Length;
        stringBuild = new StringBuilder(digits, digits + 1);
        // For "1234" this appends three zeros; a score longer than seven digits gets none.
        for (int i = 0; i < Mathf.Clamp(zeros, 0, digits); i++)
            stringBuild.Append(0);
        zeroText.text = stringBuild.ToString();
        zeroText2.text = zeroText.text;
        // A zero score leaves the digit label empty, so only six padding zeros show.
        string _score = (score == "0" ? string.Empty : score);
        scoreText.text = _score;
        scoreText2.text = _score;
    }
    public int DisplayScore {
        get {
            return displayScore;
        }
    }
}
