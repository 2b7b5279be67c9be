/*
 * Builds a framed wall-art preview of targetTexture on a box mesh, in one of four finishes told
 * apart by the isCanvas, isPrint and isAcrylic flags, with all three false for aluminium. An Init
 * method picks the finish: it sets the flags and material, sizes the box from the texture's aspect
 * ratio and a finish thickness, and rewrites the mesh UVs. SetNoFrame, SetWhiteFrame and
 * SetBlackFrame then show flat border strips, or a raised floater frame with a backing block, and
 * record which of these is visible. Update reapplies the box scale every frame and rebuilds the
 * visible borders and floaters from the current zoomScript size, so later changes to scale,
 * scaleToFit or the chosen size show without another Init call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UVMaker : MonoBehaviour
{
    /// <summary>
    /// Edge strips placed by SetBorder: 0 and 1 lie beyond the -z and +z edges, 2 and 3 beyond the
    /// +x and -x edges; SetBorder and SetFloater index at least four.
    /// </summary>
    public Transform[] borders;
    /// <summary>
    /// Floater pieces in the same edge order as borders; SetFloater indexes at least four.
    /// </summary>
    public Transform[] floaters;
    /// <summary>
    /// Backing block under the floater frame; its scale is zero whenever no floater frame is shown.
    /// </summary>
    public Transform back;

    /// <summary>
    /// Border width for SetBorder, taken as a ratio to zoomScript._actualSize[1].
    /// </summary>
    public float borderFineArtSize;
    /// <summary>
    /// Gap between the painting's edge and the floater frame, in the same ratio units.
    /// </summary>
    public float marginFloaterSize;
    /// <summary>
    /// Thickness of each floater piece, in the same ratio units.
    /// </summary>
    public float floaterSize;
    
    Transform transformCached;
    Mesh meshCached;
    Texture textureCached;
    ZoomScript zoomScript;
    MeshRenderer meshRendererCached;
    /// <summary>
    /// Set by every Init method; Update does nothing until one has run.
    /// </summary>
    bool isInited = false;
    /// <summary>
    /// Tells Update whether to rebuild the borders each frame at their framed width rather than as
    /// thin edges.
    /// </summary>
    bool haveBordersVisible = false;
    /// <summary>
    /// Tells Update to rerun SetFloater each frame, after any SetBorder call has hidden the
    /// floaters.
    /// </summary>
    bool haveFloatersVisible = false;
    bool isCanvas = false;
    bool isPrint = false;
    bool isAcrylic = false;
    

    public Texture targetTexture;
    /// <summary>
    /// Unscaled box size: 1 on the texture's longer side, the aspect ratio on the other, and the
    /// converted thickness in y.
    /// </summary>
    public Vector3 proportions;

    /// <summary>
    /// scale and scaleToFit multiply only x and z of proportions; y keeps the thickness.
    /// </summary>
    public float scale = 1;
    public float canvasThickness;
    public float aluminiumThickness;
    public float printThickness;
    public float acrylicThickness;
    public float currentThickness;

    public float scaleToFit = 1;

    public Material white, black;
    public Material paper;
    public Material acrylic;
    public Material aluminium;
    public Material acrylicSide;
    public Material aluminiumSide;
    /// <summary>
    /// Centimetres-to-inches factor: 5 cm becomes about 1.97 and 3 cm about 1.18.
    /// </summary>
    float centimeterToInches = 0.3937f;

    /// <summary>
    /// Caches the transform, mesh, renderer and ZoomScript that every Init and Set method uses, so
    /// those methods must run after Start.
    /// </summary>
    void Start()
    {
        if (isInited)
        {
            return;
        }
        transformCached = transform;
        // MeshFilter.mesh returns this object's own mesh instance, so the UV edits below do not
        // change the shared mesh asset.
        meshCached = transformCached.GetComponent<MeshFilter>().mesh;

        meshRendererCached = GetComponent<MeshRenderer>();
        zoomScript = GetComponent<ZoomScript>();
    }

    /// <summary>
    /// Divides by ZoomScript.targetHeight and halves; for example, a thickness of 1.5 with a
    /// targetHeight of 30 gives 0.025.
    /// </summary>
    float GetRealThickness(float thickness)
    {
        return thickness / ZoomScript.targetHeight / 2;
    }

    /// <summary>
    /// Keeps the longer texture side at 1; a 2000×1000 texture gives (1, t, 0.5), and a square
    /// texture takes the else branch and gives (1, t, 1).
    /// </summary>
    void SetProportions(float thickness)
    {
        if (textureCached.height < textureCached.width)
        {
            proportions = new Vector3(1,thickness, textureCached.height / (float)textureCached.width);
        }
        else
        {
            proportions = new Vector3(textureCached.width / (float)textureCached.height, thickness, 1);
        }
    }

    /// <summary>
    /// Canvas finish: the image wraps around the box sides, no floaters are shown, and borders are
    /// scaled to zero rather than drawn thin.
    /// </summary>
    public void InitCanvas()
    {
        meshRendererCached.sharedMaterial = paper;
        haveBordersVisible = false;
        haveFloatersVisible = false;
        isCanvas = true;
        isAcrylic = false;
        isPrint = false;
        textureCached = targetTexture;
        // Reading .material gives this renderer its own copy of the material just assigned, so
        // setting the texture leaves the shared paper asset unchanged.
        transformCached.GetComponent<MeshRenderer>().material.mainTexture = targetTexture;

        currentThickness = canvasThickness;

        SetProportions(GetRealThickness(currentThickness));
        Vector3 pr = proportions * scale * scaleToFit;
        pr.y = proportions.y;
        transformCached.localScale = pr;

        // All 24 entries are overwritten below, so this array only supplies one slot per vertex;
        // the mesh needs at least 24 vertices.
        Vector2[] uvs = meshCached.uv1;
        
        // u and v are the share of the texture each side strip takes; with localScale x = 1 and y
        // = 0.1, u = 0.1 / 1.2 ≈ 0.083.
        float u = (transformCached.localScale.y) / (transformCached.localScale.y * 2 + transformCached.localScale.x);
        float v = (transformCached.localScale.y) / (transformCached.localScale.y * 2 + transformCached.localScale.z);

        // Front-face corners map to the inner rectangle [u, 1-u] × [v, 1-v], which leaves the
        // border of the image for the wrapped sides.
        uvs[4] = uvs[10] = uvs[23] = new Vector2(u, 1-v);
        uvs[5] = uvs[11] = uvs[17] = new Vector2(1-u, 1 - v);
        uvs[2] = uvs[8] = uvs[21] = new Vector2(u, v);
        uvs[3] = uvs[9] = uvs[19] = new Vector2(1 - u, v);

        // Side-face vertices reach out to the texture's edges, so each side shows the strip of
        // image next to the front face.
        uvs[0] = new Vector2(u, 0);
        uvs[1] = new Vector2(1 - u, 0);
        uvs[6] = new Vector2(u, 1);
        uvs[7] = new Vector2(1 - u, 1);

        uvs[18] = new Vector2(1, 1 - v);
        uvs[16] = new Vector2(1, v);

        uvs[20] = new Vector2(0, 1 - v);
        uvs[22] = new Vector2(0, v);

        // Vertices 12 to 15 all sample the texture's (0,0) corner.
        uvs[15] = new Vector2(0, 0);
        uvs[13] = new Vector2(0, 0);
        uvs[12] = new Vector2(0, 0);
        uvs[14] = new Vector2(0, 0);

        meshCached.uv = uvs;
        isInited = true;
        back.localScale = Vector3.zero;
        // SetNoFloater zeroes the borders and the back; SetNoBorder then keeps the borders at zero
        // because isCanvas is set.
        SetNoFloater();
        SetNoBorder();
    }

    /// <summary>
    /// Print finish: the whole image sits on one face and thin white edges are shown by
    /// SetNoBorder.
    /// </summary>
    public void InitPrint()
    {
        isPrint = true;
        isAcrylic = false;
        isCanvas = false;

        meshRendererCached.sharedMaterial = paper;
        textureCached = targetTexture;

        currentThickness = printThickness;
        SetProportions(GetRealThickness(currentThickness));

        haveBordersVisible = false;
        haveFloatersVisible = false;
        isCanvas = false;
        transformCached.GetComponent<MeshRenderer>().material.mainTexture = targetTexture;
        
        Vector3 pr = proportions * scale * scaleToFit;
        pr.y = proportions.y;
        transformCached.localScale = pr;

        Vector2[] uvs = meshCached.uv;

        uvs[4] = uvs[10] = uvs[23] = new Vector2(0, 1);
        uvs[5] = uvs[11] = uvs[17] = new Vector2(1, 1);
        uvs[2] = uvs[8] = uvs[21] = new Vector2(0, 0);
        uvs[3] = uvs[9] = uvs[19] = new Vector2(1, 0);

        
        // This chain also resets most of the face vertices set above; only vertices 4, 5, 8 and 9
        // keep their corner UVs, so the full image lands on the quad they form and every other
        // vertex samples the (0,0) corner.
        uvs[0] = uvs[1] = uvs[6] = uvs[7] = uvs[18] = uvs[16] = uvs[20] = uvs[22] = uvs[15] = uvs[13] = uvs[12] = uvs[14] = uvs[10] = uvs[23] = uvs[11] = uvs[17] = uvs[2] = uvs[3] = uvs[21] = uvs[19] = new Vector2(0, 0);

        meshCached.uv = uvs;
        isInited = true;
        back.localScale = Vector3.zero;
        SetNoFloater();
        SetNoBorder();
    }

    /// <summary>
    /// Acrylic finish: same UV layout as print, with thin borders in the acrylic side material
    /// lying flush with the box.
    /// </summary>
    public void InitAcrylic()
    {
        isAcrylic = true;
        isPrint = false;
        isCanvas = false;

        meshRendererCached.sharedMaterial = acrylic;
        textureCached = targetTexture;

        currentThickness = acrylicThickness;
        SetProportions(GetRealThickness(currentThickness));

        haveBordersVisible = false;
        haveFloatersVisible = false;
        isCanvas = false;
        transformCached.GetComponent<MeshRenderer>().material.mainTexture = targetTexture;
        
        Vector3 pr = proportions * scale * scaleToFit;
        pr.y = proportions.y;
        transformCached.localScale = pr;

        Vector2[] uvs = meshCached.uv;
        uvs[4] = uvs[10] = uvs[23] = new Vector2(0, 1);
        uvs[5] = uvs[11] = uvs[17] = new Vector2(1, 1);
        uvs[2] = uvs[8] = uvs[21] = new Vector2(0, 0);
        uvs[3] = uvs[9] = uvs[19] = new Vector2(1, 0);
        uvs[0] = uvs[1] = uvs[6] = uvs[7] = uvs[18] = uvs[16] = uvs[20] = uvs[22] = uvs[15] = uvs[13] = uvs[12] = uvs[14] = uvs[10] = uvs[23] = uvs[11] = uvs[17] = uvs[2] = uvs[3] = uvs[21] = uvs[19] = new Vector2(0, 0);

        meshCached.uv = uvs;


        isInited = true;
        
        SetNoFloater();
        SetNoBorder();
        // SetNoBorder already placed thin borders at y = 0.1; this repeats the sizing, and the
        // loop below drops them to y = 0.
        SetBorder(0.01f);
        for (int i = 0; i < borders.Length; i++)
        {
            Vector3 pos = borders[i].localPosition;
            pos.y = 0;
            borders[i].localPosition = pos;
        }
    }

    /// <summary>
    /// Aluminium finish: leaves all three type flags false, which the side-material checks read as
    /// aluminium.
    /// </summary>
    public void InitAluminium()
    {
        isAcrylic = false;
        isPrint = false;

        meshRendererCached.sharedMaterial = aluminium;
        textureCached = targetTexture;
        currentThickness = aluminiumThickness;

        SetProportions(GetRealThickness(currentThickness));
        InitOther();
    }

    /// <summary>
    /// Shared tail of InitAluminium; the UV layout matches print and acrylic, and SetNoBorder gives
    /// aluminiumSide edges.
    /// </summary>
    void InitOther()
    {
        haveBordersVisible = false;
        haveFloatersVisible = false;
        isCanvas = false;
        transformCached.GetComponent<MeshRenderer>().material.mainTexture = targetTexture;
        
        Vector3 pr = proportions * scale * scaleToFit;
        pr.y = proportions.y;
        transformCached.localScale = pr;

        Vector2[] uvs = meshCached.uv;
        uvs[4] = uvs[10] = uvs[23] = new Vector2(0, 1);
        uvs[5] = uvs[11] = uvs[17] = new Vector2(1, 1);
        uvs[2] = uvs[8] = uvs[21] = new Vector2(0, 0);
        uvs[3] = uvs[9] = uvs[19] = new Vector2(1, 0);

        uvs[0] = uvs[1] = uvs[6] = uvs[7] = uvs[18] = uvs[16] = uvs[20] = uvs[22] = uvs[15] = uvs[13] = uvs[12] = uvs[14] = uvs[10] = uvs[23] = uvs[11] = uvs[17] = uvs[2] = uvs[3] = uvs[21] = uvs[19] = new Vector2(0, 0);

        meshCached.uv = uvs;

        isInited = true;
        SetNoFloater();
        SetNoBorder();
    }

    /// <summary>
    /// Removes the frame; for acrylic and aluminium, only the floaters are turned off.
    /// </summary>
    public void SetNoFrame()
    {
        if (isCanvas || isPrint)
        {
            if (isPrint)
            {
                // Print drops to a 0.01 thickness; the box scale itself is updated by Update on
                // the next frame.
                currentThickness = 0.01f;
                SetProportions(GetRealThickness(currentThickness));
            }
            else
            {
                SetNoFloater();
                haveFloatersVisible = false;
            }
            SetNoBorder();
            haveBordersVisible = false;
        }
        else
        {
            // SetNoFloater also zeroes the borders here; since haveBordersVisible stays false,
            // Update rebuilds them as thin flush edges on the next frame.
            SetNoFloater();
            haveFloatersVisible = false;
        }

        // Reapplies the side material, because earlier calls may have left the borders white or
        // black.
        if(isAcrylic)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = acrylicSide;
            }
        }

        if (!isPrint && !isAcrylic && !isCanvas)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = aluminiumSide;
            }
        }
    }

    /// <summary>
    /// Canvas gets floaters plus thin white borders, print gets fine-art white borders, and acrylic
    /// and aluminium get only floaters.
    /// </summary>
    public void SetWhiteFrame()
    {
        if (isCanvas || isPrint)
        {
            if (isCanvas)
            {
                currentThickness = canvasThickness;
                // SetBorderWhite runs after this and ends by zeroing the floaters; Update's
                // SetFloater call shows them again on the next frame.
                SetFloaterWhite();
                haveFloatersVisible = true;
            }
            else
            {
                currentThickness = printThickness;
            }
            // Only proportions change; the new thickness reaches the box through Update.
            SetProportions(GetRealThickness(currentThickness));
            SetBorderWhite();
            haveBordersVisible = true;
        }
        else
        {
            SetFloaterWhite();
            haveFloatersVisible = true;
        }


        if(isAcrylic)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = acrylicSide;
            }
        }

        if (!isPrint && !isAcrylic && !isCanvas)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = aluminiumSide;
            }
        }
    }

    /// <summary>
    /// Same branching as SetWhiteFrame, with black materials; SetBorderBlack uses borderFineArtSize
    /// even for canvas, but Update resizes canvas borders to 0.01 every frame.
    /// </summary>
    public void SetBlackFrame()
    {
        if (isCanvas || isPrint)
        {
            if (isCanvas)
            {
                currentThickness = canvasThickness;
                SetFloaterBlack();
                haveFloatersVisible = true;
            }
            else
            {
                currentThickness = printThickness;
            }
            SetProportions(GetRealThickness(currentThickness));
            SetBorderBlack();
            haveBordersVisible = true;
        }
        else
        {
            SetFloaterBlack();
            haveFloatersVisible = true;
        }


        if (isAcrylic)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = acrylicSide;
            }
        }

        if (!isPrint && !isAcrylic && !isCanvas)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = aluminiumSide;
            }
        }
    }

    /// <summary>
    /// Canvas hides the borders; other finishes get thin 0.01 edges, left white for print and given
    /// the side material for acrylic and aluminium.
    /// </summary>
    void SetNoBorder()
    {
        if (isCanvas)
        {
                for (int i = 0; i < borders.Length; i++)
                {
                    borders[i].localScale = Vector3.zero;
                }
        }
        else
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = white;
            }
            SetBorder(0.01f);
        }

        if (isAcrylic)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = acrylicSide;
            }
        }

        if (!isPrint && !isAcrylic && !isCanvas)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = aluminiumSide;
            }
        }
    }

    /// <summary>
    /// Canvas borders stay thin and only change colour; print uses the fine-art width.
    /// </summary>
    void SetBorderWhite()
    {
        if (isCanvas)
        {
            SetBorder(0.01f);
        }
        else
        {
            SetBorder(borderFineArtSize);
        }
        for (int i = 0; i < borders.Length; i++)
        {
            borders[i].GetComponent<MeshRenderer>().sharedMaterial = white;
        }

        if (isAcrylic)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = acrylicSide;
            }
        }

        if (!isPrint && !isAcrylic && !isCanvas)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = aluminiumSide;
            }
        }
    }

    /// <summary>
    /// Always sizes to borderFineArtSize; acrylic and aluminium then swap in their side material.
    /// </summary>
    void SetBorderBlack()
    {
        SetBorder(borderFineArtSize);
        for (int i = 0; i < borders.Length; i++)
        {
            borders[i].GetComponent<MeshRenderer>().sharedMaterial = black;
        }


        if (isAcrylic)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = acrylicSide;
            }
        }

        if (!isPrint && !isAcrylic && !isCanvas)
        {
            for (int i = 0; i < borders.Length; i++)
            {
                borders[i].GetComponent<MeshRenderer>().sharedMaterial = aluminiumSide;
            }
        }
    }

    /// <summary>
    /// Sizes the four borders to a width of theBorderSize relative to zoomScript._actualSize[1],
    /// places them just outside the unit face, and hides all floaters.
    /// </summary>
    void SetBorder(float theBorderSize)
    {

        float borderSizeZ = 0;
        float textureToBorderSize = 1f / zoomScript._actualSize[1];
        // The height/width factor makes x strips as wide in world terms as z strips when the
        // parent scale is (1, t, h/w) or (w/h, t, 1).
        float borderSizeX = textureToBorderSize * textureCached.height / textureCached.width;

        for (int i = 0; i < borders.Length; i++)
        {
            if (i < 2)
            {
                // Example: with _actualSize[1] = 20 and theBorderSize = 2, sizeZ = 0.05 and
                // borderSizeZ = 1.1.
                float sizeZ = textureToBorderSize * theBorderSize / 2;
                borders[i].localScale = new Vector3(1, 1, sizeZ);
                // borderSizeZ is set by borders 0 and 1 before 2 and 3 use it, so the side strips
                // span the face plus both end strips.
                borderSizeZ = sizeZ * 2 + 1;
            }
            else
            {
                float sizeX = borderSizeX * theBorderSize / 2;
                borders[i].localScale = new Vector3(sizeX, 1, borderSizeZ);
            }
        }

        Vector3 pos = borders[0].localPosition;
        // Each strip's centre is moved half its thickness past the ±0.5 edge, so its inner side
        // touches the face; y = 0.1 raises it.
        pos.z = -0.5f - borders[0].localScale.z * 0.5f;
        pos.y = 0.1f;
        borders[0].localPosition = pos;

        pos = borders[1].localPosition;
        pos.z = 0.5f + borders[1].localScale.z * 0.5f;
        pos.y = 0.1f;
        borders[1].localPosition = pos;

        pos = borders[2].localPosition;
        pos.x = 0.5f + borders[2].localScale.x * 0.5f;
        pos.y = 0.1f;
        borders[2].localPosition = pos;

        pos = borders[3].localPosition;
        pos.x = -0.5f - borders[3].localScale.x * 0.5f;
        pos.y = 0.1f;
        borders[3].localPosition = pos;

        // Every caller that needs floaters must call SetFloater after this.
        for (int i = 0; i < floaters.Length; i++)
        {
            floaters[i].localScale = Vector3.zero;
        }

    }

    /// <summary>
    /// Lowers the painting back to y = 0 and hides borders, floaters and the back.
    /// </summary>
    void SetNoFloater()
    {
        Vector3 pos = transformCached.localPosition;
        pos.y = 0;
        transformCached.localPosition = pos;
        for (int i = 0; i < borders.Length; i++)
        {
            borders[i].localScale = Vector3.zero;
        }

        for (int i = 0; i < floaters.Length; i++)
        {
            floaters[i].localScale = Vector3.zero;
        }

        back.localScale = Vector3.zero;
    }

    /// <summary>
    /// SetFloater sizes everything first; borders, floaters and back then all get the white
    /// material.
    /// </summary>
    void SetFloaterWhite()
    {
        SetFloater();
        for (int i = 0; i < floaters.Length; i++)
        {
            floaters[i].GetComponent<MeshRenderer>().sharedMaterial = white;
        }

        for (int i = 0; i < borders.Length; i++)
        {
            borders[i].GetComponent<MeshRenderer>().sharedMaterial = white;
        }
        back.GetComponent<MeshRenderer>().sharedMaterial = white;
    }

    void SetFloaterBlack()
    {
        SetFloater();
        for (int i = 0; i < floaters.Length; i++)
        {
            floaters[i].GetComponent<MeshRenderer>().sharedMaterial = black;
        }

        for (int i = 0; i < borders.Length; i++)
        {
            borders[i].GetComponent<MeshRenderer>().sharedMaterial = black;
        }

        back.GetComponent<MeshRenderer>().sharedMaterial = black;
    }

    /// <summary>
    /// Raises the painting, rebuilds thin borders, and builds a floater frame with the backing
    /// block, all sized from the current localScale.
    /// </summary>
    void SetFloater()
    {
        Vector3 pos = transformCached.localPosition;
        pos.y = 0.15f;
        transformCached.localPosition = pos;

        float textureToBorderSize = 1f / zoomScript._actualSize[1];
        float textureWidthToBorderSize = textureToBorderSize * textureCached.height / textureCached.width;
        // Depends on localScale having been applied already; Update applies it just before calling
        // this.
        float realTextureHeight = transformCached.localScale.z / zoomScript._actualSize[1];
        float borderWidth = 0.01f;
        // The /2*2 cancels: face width plus the margin on both sides.
        float borderSizeX = textureWidthToBorderSize * marginFloaterSize / 2 * 2 + 1;

        float borderSizeZ = 0;


        for (int i = 0; i < borders.Length; i++)
        {
            if (i < 2)
            {
                // Same thin 0.01 borders as SetBorder(0.01), but their y position is left
                // unchanged.
                float sizeZ = textureToBorderSize * borderWidth / 2;
                borders[i].localScale = new Vector3(1, 1, sizeZ);

                borderSizeZ = sizeZ * 2 + 1;
            }
            else
            {
                float sizeX = textureWidthToBorderSize * borderWidth / 2;
                borders[i].localScale = new Vector3(sizeX, 1, borderSizeZ);
            }
        }

        Vector3 pos2 = borders[0].localPosition;
        pos2.z = -0.5f - borders[0].localScale.z * 0.5f;
        borders[0].localPosition = pos2;

        pos2 = borders[1].localPosition;
        pos2.z = 0.5f + borders[1].localScale.z * 0.5f;
        borders[1].localPosition = pos2;

        pos2 = borders[2].localPosition;
        pos2.x = 0.5f + borders[2].localScale.x * 0.5f;
        borders[2].localPosition = pos2;

        pos2 = borders[3].localPosition;
        pos2.x = -0.5f - borders[3].localScale.x * 0.5f;
        borders[3].localPosition = pos2;





        // Floater height starts from 5 × 0.3937 ≈ 1.97, scaled by realTextureHeight and divided by
        // the painting's y scale.
        float floaterHeight = 5 * centimeterToInches * realTextureHeight / 2 / transformCached.localScale.y;

        for (int i = 0; i < floaters.Length; i++)
        {
            if (i < 2)
            {
                // Example: _actualSize[1] = 20, marginFloaterSize = 1, floaterSize = 0.5 and a
                // 2000×1000 texture give sizeZ = 0.0125, x length 1.025 and side length 1.075, so
                // the end pieces fit between the side pieces and the side pieces reach the outer
                // corners.
                float sizeZ = textureToBorderSize * floaterSize / 2;
                floaters[i].localScale = new Vector3(borderSizeX, floaterHeight, sizeZ);
                // Overwrites the border value: the side floaters span the face, both margins and
                // both end floaters.
                borderSizeZ = sizeZ * 2 + textureToBorderSize * marginFloaterSize * 2 / 2 + 1;
            }
            else
            {
                float sizeX = textureWidthToBorderSize * floaterSize / 2;
                floaters[i].localScale = new Vector3(sizeX, floaterHeight, borderSizeZ);
            }
        }

        float distanceZ = textureToBorderSize * marginFloaterSize / 2;
        float distanceX = textureWidthToBorderSize * marginFloaterSize / 2;

        Vector3 pos3 = floaters[0].localPosition;
        // Aligns each floater's top with y = 0.5; all four use floaters[0]'s height, which they
        // share.
        pos3.y = 0.5f - 0.5f * floaters[0].localScale.y;
        pos3.z = -0.5f - floaters[0].localScale.z * 0.5f - distanceZ;
        floaters[0].localPosition = pos3;

        pos3 = floaters[1].localPosition;
        pos3.y = 0.5f - 0.5f * floaters[0].localScale.y;
        pos3.z = 0.5f + floaters[1].localScale.z * 0.5f + distanceZ;
        floaters[1].localPosition = pos3;

        pos3 = floaters[2].localPosition;
        pos3.y = 0.5f - 0.5f * floaters[0].localScale.y;
        pos3.x = 0.5f + floaters[2].localScale.x * 0.5f + distanceX;
        floaters[2].localPosition = pos3;

        pos3 = floaters[3].localPosition;
        pos3.y = 0.5f - 0.5f * floaters[0].localScale.y;
        pos3.x = -0.5f - floaters[3].localScale.x * 0.5f - distanceX;
        floaters[3].localPosition = pos3;

        // Back position uses 5.5 × 0.3937 in place of the floaters' 5, scaled the same way.
        float floaterHeightCounter = -0.5f + 5.5f * centimeterToInches / 2 * realTextureHeight / transformCached.localScale.y;
        float distanceCounterZ = textureToBorderSize * marginFloaterSize / 2 + textureToBorderSize * floaterSize / 2;
        float distanceCounterX = textureWidthToBorderSize * marginFloaterSize / 2 + textureWidthToBorderSize * floaterSize / 2;

        // Back reaches to the floater centre lines on each side: 1 plus twice the margin plus half
        // a floater width.
        back.localScale = new Vector3(1 + distanceCounterX * 2, realTextureHeight / 2 / transformCached.localScale.y, 1 + distanceCounterZ * 2);
        back.localPosition = new Vector3(0, -floaterHeightCounter, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Reapplies size-dependent thickness, box scale, borders and floaters every frame once an
        // Init method has run.
        if (!isInited)
        {
            return;
        }


        // Canvas thickness follows the chosen size and overwrites canvasThickness each frame.
        if (isCanvas)
        {
            string thisSizeName = string.Empty;
            for (int i = 0; i < ZoomScript.sizes.Count; i++)
            {
                // Finds the ZoomScript.sizes entry whose Height matches zoomScript._actualSize[1];
                // each entry is a Dictionary<string, object>.
                if(Convert.ToInt32(((Dictionary<string, object>)ZoomScript.sizes[i])["Height"]) == zoomScript._actualSize[1])
                {
                    thisSizeName = (string)((Dictionary<string, object>)ZoomScript.sizes[i])["Name"];
                    break;
                }
            }


            // No match gives 3 × 0.3937 ≈ 1.18; "XS" gives 0.75; any other name gives 1.5.
            if (thisSizeName.Equals(string.Empty))
            {
                canvasThickness = 3 * centimeterToInches;
            }
            else
            {
                if (thisSizeName.Equals("XS"))
                {
                    canvasThickness = 0.75f;
                }
                else
                {
                    canvasThickness = 1.5f;
                }
            }


            currentThickness = canvasThickness;
            SetProportions(GetRealThickness(currentThickness));
        }

        // Keeps the box scale current with scale, scaleToFit and any new thickness.
        Vector3 pr = proportions * scale * scaleToFit;
        pr.y = proportions.y;
        transformCached.localScale = pr;

        // Acrylic and canvas borders stay thin and flush at y = 0; other finishes use the fine-art
        // width at SetBorder's y = 0.1.
        if (haveBordersVisible)
        {
            if (isAcrylic || isCanvas)
            {
                SetBorder(0.01f);
                for (int i = 0; i < borders.Length; i++)
                {
                    Vector3 pos = borders[i].localPosition;
                    pos.y = 0;
                    borders[i].localPosition = pos;
                }
            }
            else
            {
                SetBorder(borderFineArtSize);
            }
        }
        else
        {
            // Without a frame, non-canvas finishes keep thin flush edges; canvas borders stay
            // hidden.
            if (!isCanvas)
            {
                SetBorder(0.01f);
                for (int i = 0; i < borders.Length; i++)
                {
                    Vector3 pos = borders[i].localPosition;
                    pos.y = 0;
                    borders[i].localPosition = pos;
                }
            }
        }

        // Runs after the SetBorder calls above, which zero the floaters, so visible floaters are
        // rebuilt every frame.
        if (haveFloatersVisible)
        {
            SetFloater();
        }

    }
}
