using UnityEngine;

public class GameGeneral : MonoBehaviour
{
    public Material collectibleGoldMaterial;
    float colorHue;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The hue wraps from above 1 back to 0, so one full rainbow cycle takes about one second.
        colorHue += Time.deltaTime;
        if(colorHue > 1)
        {
            colorHue = 0;
        }
        Color rgb = HSBColor.ToColor(new HSBColor(colorHue, 1, 0.84f, 1));
        collectibleGoldMaterial.color = rgb;
    }
}
