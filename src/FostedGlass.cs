/*
 * Blurs a camera's image through a shader with three passes, and also runs in edit mode. Pass 0
 * downsamples, then passes 1 and 2 run once per iteration, each iteration with a wider spread. The
 * result is copied up to the destination. When the shader is missing or unsupported, the image is
 * copied through unchanged. The material is created lazily, on first access or first render.
 */
using UnityEngine;

/// <summary>
/// 毛玻璃
/// </summary>
[ExecuteInEditMode]
public class FostedGlass : MonoBehaviour
{
    /// <summary>
    /// shader
    /// </summary>
    public Shader shader;

    /// <summary>
    /// shader生成的材质
    /// </summary>
    private Material material;

    public Material Mat
    {
        get
        {
            // Builds the material on first access, or returns null when no usable shader is set.
            if (material == null)
            {
                material = GenerateMaterial(shader);
            }
            return material;
        }
    }

    /// <summary>
    /// 降采样次数
    /// </summary>
    [Range(0, 6), Tooltip("降采样次数")]
    public int DownSampleNum = 2;

    /// <summary>
    /// 模糊扩散度
    /// </summary>
    [Range(0, 20.0f), Tooltip("模糊扩散度")]
    public float BlurSpreadSize = 2.5f;

    /// <summary>
    /// 迭代次数
    /// </summary>
    [Range(0, 8), Tooltip("迭代次数")]
    public int BlurIterations = 2;

    protected Material GenerateMaterial(Shader shader)
    {
        // A null result here makes OnRenderImage pass the image through without effect.
        if (shader == null)
        {
            return null;
        }
        if (!shader.isSupported)
        {
            return null;
        }
        Material material = new Material(shader);
        // DontSave keeps the generated material out of the saved scene.
        material.hideFlags = HideFlags.DontSave;
        if (material)
            return material;

        return null;
    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        if (material == null)
        {
            material = GenerateMaterial(shader);
        }
        if (material == null)
        {
            Graphics.Blit(sourceTexture, destTexture);
            return;
        }
        //连续缩小采样区  
        float widthMod = 1.0f / (1.0f * (1 << DownSampleNum));

        material.SetFloat("_DownSampleValue", BlurSpreadSize * widthMod);
        sourceTexture.filterMode = FilterMode.Bilinear;

        // A shift divides by 2^n: 1920×1080 with 2 becomes 480×270.
        int rtW = sourceTexture.width >> DownSampleNum;
        int rtH = sourceTexture.height >> DownSampleNum;

        //第一次渲染可以直接就降了RTDownSampling  
        RenderTexture RTDownSampling = RenderTexture.GetTemporary(rtW, rtH, 0, sourceTexture.format);
        RTDownSampling.filterMode = FilterMode.Bilinear;

        Graphics.Blit(sourceTexture, RTDownSampling, material, 0);

        //进行迭代  
        for (int i = 0; i < BlurIterations; i++)
        {
            // Each pass widens the spread by its index. With defaults, iteration 0 uses 0.625 and
            // iteration 1 uses 1.625.
            float iterationOffs = (i * 1.0f);

            //调整扩散度
            material.SetFloat("_DownSampleValue", BlurSpreadSize * widthMod + iterationOffs);
            //垂直方向renderring
            RenderTexture RTBlurX = RenderTexture.GetTemporary(rtW, rtH, 0, sourceTexture.format);
            Graphics.Blit(RTDownSampling, RTBlurX, material, 1);
            // Each temporary texture is released as soon as the next one holds its result, so only
            // a couple are held at a time.
            RenderTexture.ReleaseTemporary(RTDownSampling);//释放已经使用完毕的  

            //水平方向renderring
            RenderTexture RTBlurY = RenderTexture.GetTemporary(rtW, rtH, 0, sourceTexture.format);
            Graphics.Blit(RTBlurX, RTBlurY, material, 2);
            RenderTexture.ReleaseTemporary(RTBlurX);//释放已经使用完毕的  

            RTDownSampling = RTBlurY;
        }
        // RTDownSampling now holds the last result. With BlurIterations 0 it is only the
        // downsampled image, scaled back up here.
        Graphics.Blit(RTDownSampling, destTexture);
        RenderTexture.ReleaseTemporary(RTDownSampling);//释放已经使用完毕的  
    }
}
