/*
 * Fills star sprites for a ranking: the first three show a count, while the optional fourth and
 * fifth show the time and perfect bonuses.
 */
using UnityEngine;

public class FrontendMapStarRanking : MonoBehaviour
{
    public UISprite filledStar1;
    public UISprite filledStar2;
    public UISprite filledStar3;
    public UISprite filledStar4;
    public UISprite filledStar5;
    public void SetStars(int numStars, bool timeStar, bool perfectStar)
    {
        // Each star is either fully filled or empty; for example, numStars 2 fills stars one and
        // two and empties three, and any count above three fills all three.
        this.filledStar1.fillAmount = ((numStars >= 1) ? 1f : 0f);
        this.filledStar1.MarkAsChanged();
        this.filledStar2.fillAmount = ((numStars >= 2) ? 1f : 0f);
        this.filledStar2.MarkAsChanged();
        this.filledStar3.fillAmount = ((numStars >= 3) ? 1f : 0f);
        this.filledStar3.MarkAsChanged();
        if (this.filledStar4 != null)
        {
            this.filledStar4.fillAmount = ((!timeStar) ? 0f : 1f);
            this.filledStar4.MarkAsChanged();
        }
        if (this.filledStar5 != null)
        {
            this.filledStar5.fillAmount = ((!perfectStar) ? 0f : 1f);
            this.filledStar5.MarkAsChanged();
        }
    }
}
