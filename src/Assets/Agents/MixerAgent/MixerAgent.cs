/*
 * Combines two pigment colours into one. GateKeeper stores pigments that reach the G0 sub-gates of
 * L0 and L1 in l0Obj and l1Obj. Each unpaused frame, once both are set and the output gate's G1
 * sub-gate is free, MixerOperation combines the colours channel by channel according to mType. It
 * then logs the result, destroys both inputs and spawns the result at the output gate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MixerAgent : CellAgent
{
    //Diffrent types of mixers used for math operations on pigments
    public Types.MixerSubType mType;

    // Spawns an element after the left has collapsed with right
    public bool spawnFromMixer;

    // Color of spawned item
    public Color color;

    // Start is called before the first frame update
    void Start()
    {
        // InitAgent comes first because InitGate copies the currentDirection it sets.
        InitAgent();

        #region InitGates

        List<Gates.GateType> gates = new List<Gates.GateType>();
        gates.Add(Gates.GateType.L0Gate_m);
        gates.Add(Gates.GateType.L1Gate_m);
        gates.Add(Gates.GateType.RGate_m);  

        foreach (Gates.GateType gate in gates)
           
            foreach (Gates.GateSubType gateSub in Gates.GateSubTypes(gate))
            {
                InitGate(gate, gateSub, Gates.SubGateFunction(gate, gateSub));
            }
        #endregion   
    }

    // Update is called once per frame
    void Update()
    {
        if (!pause)
        {
            currentDirection = Directions.GetDirectionForAngle(this.transform.parent.localRotation.eulerAngles.z);
            Resetter();
            MixerOperation();
        }
    }



    /// <summary>
    /// Gate Operations based on gatetypes and their functionalities of the mixer
    /// </summary>
    private void MixerOperation()
    {

        if (l0Obj != null && l1Obj != null)
        {

            // The name is built the same way InitGate names gate objects, e.g. "RGate_m-G1".
            Transform RObj = this.transform.Find(Gates.GateType.RGate_m.ToString() + "-" + Gates.GateSubType.G1.ToString());
            // Both operands wait until this output gate is free.
            if (RObj.GetComponent<GateKeeper>().isFree)
            {
                Color32 c1 = l0Obj.transform.GetComponentInChildren<SpriteRenderer>().color;
                Color32 c2 = l1Obj.transform.GetComponentInChildren<SpriteRenderer>().color;

                // Channels are widened to int so that sums and differences can pass the byte range
                // before clamping.
                int r1 = c1.r;
                int r2 = c2.r;
                int g1 = c1.g;
                int g2 = c2.g;
                int b1 = c1.b;
                int b2 = c2.b;

                int eq = 51;

                if (mType == Types.MixerSubType.Plus)
                {
                    // With equal colours, 51 is added to each channel, e.g. (100,0,0) gives
                    // (151,51,51). Otherwise the channels are summed and clamped, e.g. (200,0,0) +
                    // (100,50,0) gives (255,50,0).
                    if (c1.Equals(c2))
                    {
                        color = new Color32((byte)Mathf.Clamp(r1 + eq, 0, 255), (byte)Mathf.Clamp(g1 + eq, 0, 255), (byte)Mathf.Clamp(b1 + eq, 0, 255), 255);
                    }
                    else
                    {
                        color = new Color32((byte)Mathf.Clamp(r1 + r2, 0, 255), (byte)Mathf.Clamp(g1 + g2, 0, 255), (byte)Mathf.Clamp(b1 + b2, 0, 255), 255);
                    }
                }
                else if (mType == Types.MixerSubType.Minus)
                {
                    // With equal colours, 51 is subtracted and clamped at 0, e.g. (100,0,0) gives
                    // (49,0,0). Otherwise the absolute difference is used, e.g. (200,0,0) and
                    // (50,100,0) give (150,100,0).
                    if (c1.Equals(c2))
                    {
                        color = new Color32((byte)Mathf.Clamp(r1 - eq, 0, 255), (byte)Mathf.Clamp(g1 - eq, 0, 255), (byte)Mathf.Clamp(b1 - eq, 0, 255), 255);
                    }
                    else
                    {
                        color = new Color32((byte)Mathf.Abs(r1 - r2), (byte)Mathf.Abs(g1 - g2), (byte)Mathf.Abs(b1 - b2), 255);
                    }
                }
                else if (mType == Types.MixerSubType.Multiply)
                {
                    // With equal colours, each channel is doubled. Otherwise the doubled sum is
                    // used, e.g. (100,0,0) and (0,100,0) give (200,200,0).
                    if (c1.Equals(c2))
                    {
                        color = new Color32((byte)Mathf.Clamp(r1 * 2, 0, 255), (byte)Mathf.Clamp(g1 * 2, 0, 255), (byte)Mathf.Clamp(b1 * 2, 0, 255), 255);
                    }
                    else
                    {
                        color = new Color32((byte)Mathf.Clamp((r1 + r2) * 2, 0, 255), (byte)Mathf.Clamp((g1 + g2) * 2, 0, 255), (byte)Mathf.Clamp((b1 + b2) * 2, 0, 255), 255);

                    }
                }
                else
                {
                    // Any other mType halves with integer division, e.g. (255,0,0) and (0,0,255)
                    // give (127,0,127). Every branch sets alpha to 255.
                    if (c1.Equals(c2))
                    {
                        color = new Color32((byte)(r1 / 2), (byte)(g1 / 2), (byte)(b1 / 2), 255);
                    }
                    else
                    {
                        color = new Color32((byte)((r1 + r2) / 2), (byte)((g1 + g2) / 2), (byte)((b1 + b2) / 2), 255);
                    }
                }
                Debug.Log(ColorUtility.ToHtmlStringRGBA(c1) + " [" + mType.ToString() + "] " + ColorUtility.ToHtmlStringRGBA(c2) + " = " + ColorUtility.ToHtmlStringRGBA(color));

                // SpawnElement starts the new pigment moving by TargetDistanceFor(RGate_b,
                // currentDirection).
                spawnPos = RObj.position;

                // Both operands are unregistered, destroyed and nulled, so the mixer stays idle
                // until two new operands arrive.
                RemoveObject(l0Obj);
                Destroy(l0Obj);
                l0Obj = null;

                RemoveObject(l1Obj);
                Destroy(l1Obj);
                l1Obj = null;

                SpawnElement(spawnPos, color);
            }
        }
    }

    /// <summary>
    /// Spawns again at the last spawnPos with the last computed colour and clears the flag.
    /// </summary>
    public void SpawnFromMixer()
    {

        SpawnElement(spawnPos, color);
        spawnFromMixer = false;
    }

    /// <summary>
    /// Fade out and destroy the element
    /// </summary>
    /// <param name="time"></param>
    /// <param name="element"></param>
    /// <returns>Wait for the duration it takes the element to fade out</returns>
    IEnumerator FadeOutAndDestroyObject(float time, GameObject element, Color startingColor)
    {
        
        float passedTime = 0.0f;

        Color finalColor = new Color(startingColor.r, startingColor.g, startingColor.b, 0.0f);

        // Alpha is interpolated by passedTime / time. The loop ends early if the element no longer
        // exists, and the element is then unregistered and destroyed.
        while (passedTime < time)
        {
            if (element != null)
            {
                
                element.transform.GetComponentInChildren<SpriteRenderer>().color = Color.Lerp(startingColor, finalColor, passedTime / time);
                passedTime += Time.deltaTime;

                yield return new WaitForSeconds(time);
            }
            else
            {
                break;
            }
        }

        RemoveObject(element);
        Destroy(element);
    }
}
