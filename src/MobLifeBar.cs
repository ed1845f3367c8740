/*
 * Shows an enemy's health as a slider fraction. The enemy hands itself in through Initialize, Show
 * switches the bar on and refreshes it, and Deactivate hides it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Лайфбар для мобов
/// </summary>
public class MobLifeBar : MonoBehaviour
{
    public Slider lifeBarSlider;
    
    private Enemy baseEnemy;

    #region PUBLIC:

    public void Initialize(Enemy _baseEnemy)
    {        
        baseEnemy = _baseEnemy;        
    }

    public void Show()
    {
        Activate();
        ShowLifes();
    }

    #endregion PUBLIC

    #region PRIVATE:

    /// <summary>
    /// Отображает текущее привидение лайфбара
    /// </summary>
    private void ShowLifes()
    {
        // The cast to float avoids integer division: 1 of 2 lives gives 0.5 rather than 0.
        lifeBarSlider.value = (float)baseEnemy.GetCurrentLifes() / baseEnemy.GetFullLifes();
    }

    private void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    #endregion PRIVATE
}
