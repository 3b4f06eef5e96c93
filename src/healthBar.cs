/*
 * Shows health on a UI slider and tints its fill from the gradient at the fraction remaining.
 */
using UnityEngine;
using UnityEngine.UI;
public class healthBar : MonoBehaviour
{
    public Slider slider;
    public Gradient gradient;
    public Image fill;

    public void SetHealth(int health)
    {
        slider.value = health;
        // With a slider range of 0 to 3, health 1 samples the gradient at about 0.33.
        fill.color = gradient.Evaluate(slider.normalizedValue);
    }
    public void MaxHealth(int health)
    {
        slider.maxValue = health;
        slider.value = health;
        fill.color = gradient.Evaluate(1f);
    }
}
