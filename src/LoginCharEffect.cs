/*
 * Shows the login character's weapon effect and job title effect for one job and sex pair.
 * InitEffect is the entry point and runs its steps in a fixed order. Init rebuilds the
 * key-to-effect and key-to-flag maps from the six effect objects, and CloseAllEffect hides
 * everything. SetRender then puts the chosen effect's particles and meshes in a render queue just
 * above the main character texture, and AdjustEffect activates only the matching effect. Keys are
 * the job and sex codes joined with an underscore, such as "100_200", and job title effects are
 * placed only when the character panel is not in its Select type.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginCharEffect : MonoBehaviour
{
    public mCharacter mChar;
    public UIPanel mMainPanel;
    public UITexture mMainChar;
    public ParticleRenderQ JobTitleRQ;
    /// <summary>
    /// Job and sex codes from the last InitEffect call; joined as "job_sex", they look up both
    /// dictionaries.
    /// </summary>
    private int mJob;
    private int mSex;



    /// <summary>
    /// Cached ParticleRenderQ components of the six weapon effects, filled by Init; each is null
    /// when its effect has none.
    /// </summary>
    private ParticleRenderQ RQ100_200;
    private ParticleRenderQ RQ101_200;
    private ParticleRenderQ RQ102_200;
    private ParticleRenderQ RQ100_201;
    private ParticleRenderQ RQ101_201;
    private ParticleRenderQ RQ102_201;

    //人物
    public GameObject Effect100_200; //战士_男 武器
    public GameObject Effect101_200; //法师_男 武器
    public GameObject Effect102_200; //道士_男 武器
    public GameObject Effect100_201; //战士_女 武器
    public GameObject Effect101_201; //法师_女 武器
    public GameObject Effect102_201; //道士_女 武器

    /// <summary>
    /// Mesh renderers whose shared materials get the same render queue as the matching effect's
    /// particles.
    /// </summary>
    public List<MeshRenderer> MR100_200 = new List<MeshRenderer>();
    public List<MeshRenderer> MR101_200 = new List<MeshRenderer>();
    public List<MeshRenderer> MR102_200 = new List<MeshRenderer>();
    public List<MeshRenderer> MR100_201 = new List<MeshRenderer>();
    public List<MeshRenderer> MR101_201 = new List<MeshRenderer>();
    public List<MeshRenderer> MR102_201 = new List<MeshRenderer>();


    /// <summary>
    /// Job title effects indexed 0, 1 and 2 for jobs 100, 101 and 102; AdjustEffect needs at least
    /// three entries.
    /// </summary>
    public List<GameObject> JobEffect = new List<GameObject>();
    /// <summary>
    /// For each key, whether SetRender has already applied the render queue; a key exists only when
    /// that effect has a ParticleRenderQ.
    /// </summary>
    private Dictionary<string, bool> mRender = new Dictionary<string, bool>();
    /// <summary>
    /// For each key, the weapon effect object; keys exist for every assigned effect, with or
    /// without a ParticleRenderQ.
    /// </summary>
    private Dictionary<string, GameObject> mEffects = new Dictionary<string, GameObject>();

    void Init()
    {
        // Clearing first keeps Add from throwing on duplicate keys when Init runs again. It also
        // resets every render flag to false, so SetRender reapplies the queue on each InitEffect.
        mRender.Clear();
        mEffects.Clear();
        if (Effect100_200 != null)
        {
            RQ100_200 = Effect100_200.GetComponent<ParticleRenderQ>();
            // Only effects that carry a ParticleRenderQ take part in SetRender; the others are
            // still shown or hidden by AdjustEffect.
            if (RQ100_200 != null)
            {
                mRender.Add("100_200", false);
            }
            mEffects.Add("100_200", Effect100_200);
        }
        if (Effect100_201 != null)
        {
            RQ100_201 = Effect100_201.GetComponent<ParticleRenderQ>();
            if (RQ100_201 != null)
            {
                mRender.Add("100_201", false);
            }
            mEffects.Add("100_201", Effect100_201);
        }

        if (Effect101_200 != null)
        {
            RQ101_200 = Effect101_200.GetComponent<ParticleRenderQ>();
            if (RQ101_200 != null)
            {
                mRender.Add("101_200", false);
            }
            mEffects.Add("101_200", Effect101_200);
        }

        if (Effect101_201 != null)
        {
            RQ101_201 = Effect101_201.GetComponent<ParticleRenderQ>();
            if (RQ101_201 != null)
            {
                mRender.Add("101_201", false);
            }
            mEffects.Add("101_201", Effect101_201);
        }

        if (Effect102_200 != null)
        {
            RQ102_200 = Effect102_200.GetComponent<ParticleRenderQ>();
            if (RQ102_200 != null)
            {
                mRender.Add("102_200", false);
            }
            mEffects.Add("102_200", Effect102_200);
        }

        if (Effect102_201 != null)
        {
            RQ102_201 = Effect102_201.GetComponent<ParticleRenderQ>();
            if (RQ102_201 != null)
            {
                mRender.Add("102_201", false);
            }
            mEffects.Add("102_201", Effect102_201);
        }
    }

    public void InitEffect(int job, int sex)
    {
        Init();
        // This runs after Init so that mEffects is populated; hiding everything first means job
        // codes outside 100 to 102 end with no title effect showing.
        CloseAllEffect();
        mJob = job;
        mSex = sex;
        // mJob and mSex must be set before SetRender and AdjustEffect, which build their key from
        // them.
        SetRender();
        AdjustEffect();
    }

    void SetRender()
    {
        // Skips combinations that have no ParticleRenderQ, no assigned effect, or a queue already
        // applied.
        if (mRender.ContainsKey(mJob.ToString() + "_" + mSex.ToString()) && !mRender[mJob.ToString() + "_" + mSex.ToString()])
        {
            // The queue sits four above the main character texture's place in the panel. For
            // example, startingRenderQueue 3000 and depth 10 give 3000 + 10 + 4 = 3014, so the
            // effect draws after the character.
            int indexRQ = mMainPanel.startingRenderQueue + mMainChar.depth + 4;
            switch (mJob)
            {
                case 100: //战士
                    switch (mSex)
                    {
                        case 200://男
                            RQ100_200.SetRenderQ(indexRQ, false);
                            foreach (MeshRenderer mr in MR100_200)
                            {
                                if (mr != null)
                                {
                                    // Writing sharedMaterial changes the material for every
                                    // renderer that shares it; the check avoids redundant writes
                                    // when the queue already matches.
                                    if (mr.sharedMaterial.renderQueue != indexRQ)
                                    {
                                        mr.sharedMaterial.renderQueue = indexRQ;
                                    }
                                }
                            }
                            break;
                        case 201://女
                            RQ100_201.SetRenderQ(indexRQ, false);
                            foreach (MeshRenderer mr in MR100_201)
                            {
                                if (mr != null)
                                {
                                    if (mr.sharedMaterial.renderQueue != indexRQ)
                                    {
                                        mr.sharedMaterial.renderQueue = indexRQ;
                                    }
                                }
                            }
                            break;
                    }
                    break;
                case 101: //法师
                    switch (mSex)
                    {
                        case 200://男
                            RQ101_200.SetRenderQ(indexRQ, false);
                            foreach (MeshRenderer mr in MR101_200)
                            {
                                if (mr != null)
                                {
                                    if (mr.sharedMaterial.renderQueue != indexRQ)
                                    {
                                        mr.sharedMaterial.renderQueue = indexRQ;
                                    }
                                }
                            }
                            break;
                        case 201://女
                            RQ101_201.SetRenderQ(indexRQ, false);
                            foreach (MeshRenderer mr in MR101_201)
                            {
                                if (mr != null)
                                {
                                    if (mr.sharedMaterial.renderQueue != indexRQ)
                                    {
                                        mr.sharedMaterial.renderQueue = indexRQ;
                                    }
                                }
                            }
                            break;
                    }
                    break;
                case 102: //道士
                    switch (mSex)
                    {
                        case 200://男
                            RQ102_200.SetRenderQ(indexRQ, false);
                            foreach (MeshRenderer mr in MR102_200)
                            {
                                if (mr != null)
                                {
                                    if (mr.sharedMaterial.renderQueue != indexRQ)
                                    {
                                        mr.sharedMaterial.renderQueue = indexRQ;
                                    }
                                }
                            }
                            break;
                        case 201://女
                            RQ102_201.SetRenderQ(indexRQ, false);
                            foreach (MeshRenderer mr in MR102_201)
                            {
                                if (mr != null)
                                {
                                    if (mr.sharedMaterial.renderQueue != indexRQ)
                                    {
                                        mr.sharedMaterial.renderQueue = indexRQ;
                                    }
                                }
                            }
                            break;
                    }
                    break;
            }
            // Marks this key so that a later SetRender before the next Init leaves its materials
            // alone.
            mRender[mJob.ToString() + "_" + mSex.ToString()] = true;
        }

        // Runs even when the weapon step was skipped; at +6 (3016 in the example above), the job
        // title draws above the weapon effect.
        JobTitleRQ.SetRenderQ(mMainPanel.startingRenderQueue + mMainChar.depth + 6, false);

    }

    void AdjustEffect()
    {

        // Only the effect whose key equals the current job_sex is enabled; all others, including
        // the previous selection, are turned off.
        foreach (string field in mEffects.Keys)
        {
            if (mEffects[field] != null)
            {
                if (field == mJob.ToString() + "_" + mSex.ToString())
                {
                    mEffects[field].SetActive(true);
                }
                else
                {
                    mEffects[field].SetActive(false);
                }
            }
        }

        // In Select mode the job title effects stay as CloseAllEffect left them, which is hidden.
        if (mChar.mType == mCharacter.CharPanelType.Select)
        {
            return;
        }


        switch (mJob)
        {
            case 100:
                // Reparents the title effect under JobTitleRQ with a per-job offset so that it
                // moves with that object.
                JobEffect[0].transform.parent = JobTitleRQ.transform;
                JobEffect[0].transform.localPosition = new Vector3(1, 177, 0);
                JobEffect[0].SetActive(true);
                JobEffect[1].SetActive(false);
                JobEffect[2].SetActive(false);
                break;
            case 101:
                JobEffect[0].SetActive(false);
                JobEffect[1].transform.parent = JobTitleRQ.transform;
                JobEffect[1].transform.localPosition = new Vector3(0, 62, 0);
                JobEffect[1].SetActive(true);
                JobEffect[2].SetActive(false);
                break;
            case 102:
                JobEffect[0].SetActive(false);
                JobEffect[1].SetActive(false);
                JobEffect[2].transform.parent = JobTitleRQ.transform;
                JobEffect[2].transform.localPosition = new Vector3(0, -41, 0);
                JobEffect[2].SetActive(true);
                break;
        }
       
    }

    void CloseAllEffect()
    {
        // Deactivates through the map, so effects that Init did not register are not touched here.
        foreach (GameObject go in mEffects.Values)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }

        // Also hides every job title effect; null entries in the list are skipped.
        foreach (GameObject go in JobEffect)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
       
    }
}
