/*
 * Holds one racer's vehicle values as per-level arrays, each with a current level index, and
 * exposes properties that pick the active level's value or divide a speed by
 * ConstDataConfigure.SecondSpeed2HourSpeed to get a torque value. Values arrive from a
 * GDEVehiclePerformance2Data item through Parse, which turns its lists into arrays. They leave as
 * tab-separated text through three row builders whose column orders must match. Copy fills one
 * instance from another, mixing fresh array copies with shared references. Engine and frame levels
 * are clamped into range, while handling and braking levels wrap around by modulo.
 */
using UnityEngine;
using GameDataEditor;
using System.Collections.Generic;

[System.Serializable]
public class Performance{

    public bool unlock;
    public int unlockMoney;
    public string RacerName;
    /// <summary>
    /// Written as the first exported column, but Parse does not set it and Copy does not carry it
    /// over.
    /// </summary>
    public int id;

    // 最大スピードの内訳
    public float[]  engineMaxSpeedArray; 

    // 加速度
    public float[]  engineAccelerationSpeedArray;
    /// <summary>
    /// Index into both engine arrays. Readers clamp it rather than wrap it, so level 5 with three
    /// entries reads entry 2.
    /// </summary>
    public int engineCurrentLevel;

    public int[]  engineUnlockMenoyArray; 
    public bool[]  engineUnlockFlagArray; 

    public float[]   handlingMaxSpeedArray;     // 回転レート MAX値
    public float[]  handlingAddSpeedArray;     // 回転レート  増加値

    /// <summary>
    /// Index into both handling arrays, taken modulo the array length, so a level past the end
    /// wraps around: level 4 with three entries reads entry 1.
    /// </summary>
    public int  handlingCurrentLevel; 

    public int[]  handlingUnlockMenoyArray; 
    public bool[]  handlingUnlockFlagArray; 

    public float nowelBrakingSpeed;

    public float[]  brakingSpeedArray;
    /// <summary>
    /// Read modulo brakingSpeedArray.Length, the same wrapping rule as handling.
    /// </summary>
    public int brakingCurrentLevel;

    public int[]  brakingUnlockMenoyArray; 
    public bool[]  brakingUnlockFlagArray; 

    public float[]  frameArray;

    /// <summary>
    /// Reading FullFrame clamps this into range and stores the clamped value back here.
    /// </summary>
    public int frameCurrentLevel;

    public int[]  frameUnlockMenoyArray; 
    public bool[]  frameUnlockFlagArray; 

    /// <summary>
    /// Neither the body colors nor the wheel meshes are filled by Parse or exported; only Copy
    /// carries them, as shared references.
    /// </summary>
    public Color[]  bodyColorGradeArray; 
    public int bodyColorCurrentIndex;

    public int[]  bodyColorUnlockMenoyArray; 
    public bool[]  bodyColorUnlockFlagArray; 

    public Mesh[] wheelMeshArray;
    public int wheelCurrentIndex;

    public int[]  wheelUnlockMenoyArray; 
    public bool[]  wheelUnlockFlagArray; 


    public float   engineCollisionMinSpeed = 1f;          // 衝突後の最小速度
    /// <summary>
    /// A negative value means unset, and engineMinSpeed then falls back to
    /// ConstDataConfigure.RacerMinHourSpeed. Copy and Parse leave this field as it is.
    /// </summary>
    private float  minSpeed = -1f;             // 通常最小速度/km

    public int    frameLifeCount = 1;        // 耐久回数
    public float   wheelRadiu = 3.5f;           // 車輪半径
    public float   wheelWidth = 0.4f;              // タイヤ幅


    public Vector3 bodyRotate;
    public float  rotateSpeed = 8f;        // 旋回速度
    public float  maxSteer    = 10f;        // 最大旋回角度

    public float engineMaxSpeed{
        get{
            return engineMaxSpeedArray[Mathf.Clamp(engineCurrentLevel,0,engineMaxSpeedArray.Length-1)];
        }
    }

    public float engineMinSpeed{
        get{
            if(minSpeed<0f){
                return ConstDataConfigure.RacerMinHourSpeed;
            }else{
                return minSpeed;
            }
        }

        // Only positive values are stored; zero and negatives are ignored. Once a value is set,
        // this setter cannot bring the fallback constant back.
        set{
            if(value>0f){
                minSpeed=value;
            }
        }
    }

    /// <summary>
    /// Span between the current level's top speed and the minimum: a top speed of 180 with a
    /// minimum of 20 gives 160.
    /// </summary>
    public float engineSpeedRangeMagnitude{
        get{
            return engineMaxSpeed-engineMinSpeed;
        }
    }

    public float engineAccelerationSpeed{
        get{
            return engineAccelerationSpeedArray[Mathf.Clamp(engineCurrentLevel,0,engineAccelerationSpeedArray.Length-1)];
        }
    }

    /// <summary>
    /// Divides the current level's acceleration by ConstDataConfigure.SecondSpeed2HourSpeed.
    /// brakingMotorTorque and nowelBrakingMotorTorque apply the same divisor to their own speeds.
    /// </summary>
    public float  engineAccelerationMotorTorque{
        get{
            return engineAccelerationSpeed/ConstDataConfigure.SecondSpeed2HourSpeed;
        }
    }

    public float handlingMaxSpeed{
        get{
           return handlingMaxSpeedArray[handlingCurrentLevel % handlingMaxSpeedArray.Length];
        }
    }

    public float handlingAddSpeed{
        get{
            return handlingAddSpeedArray[handlingCurrentLevel % handlingAddSpeedArray.Length];
        }
    }

    public float brakingSpeed{
        get{
            return brakingSpeedArray[brakingCurrentLevel % brakingSpeedArray.Length];
        }
    }

    public float brakingMotorTorque{
        get{
            return brakingSpeed/ConstDataConfigure.SecondSpeed2HourSpeed;
        }
    }

    public float nowelBrakingMotorTorque{
        get{
            return nowelBrakingSpeed/ConstDataConfigure.SecondSpeed2HourSpeed;
        }
    }

    public float FullFrame{
        get
        {
            // Out-of-range levels are clamped and written back, so reading this property can
            // change frameCurrentLevel: level 7 with four entries becomes 3 and stays 3.
            if(frameCurrentLevel>=frameArray.Length || frameCurrentLevel <0 ){
                frameCurrentLevel = Mathf.Clamp(frameCurrentLevel,0,frameArray.Length-1);
            }
            return frameArray[frameCurrentLevel];
        }
    }

    /// <summary>
    /// Scalars and most arrays go onto this instance. The two engine speed arrays and the two
    /// engine unlock arrays are instead rebuilt element by element on wanted. Handling, braking,
    /// frame, body color and wheel arrays are assigned by reference, so later edits to them also
    /// change source. id, engineCollisionMinSpeed, frameLifeCount and minSpeed are not copied.
    /// </summary>
    public void Copy(Performance wanted, Performance source){       
        unlock = source.unlock;
        unlockMoney = source.unlockMoney;
        RacerName = source.RacerName;

        // A new array of the source's length means wanted never shares this engine array with
        // source.
        wanted.engineMaxSpeedArray = new float[source.engineMaxSpeedArray.Length];
        for(int i = 0 ; i < source.engineMaxSpeedArray.Length ; i++){
            wanted.engineMaxSpeedArray[i] = source.engineMaxSpeedArray[i];
        }
            
        wanted.engineAccelerationSpeedArray = new float[source.engineAccelerationSpeedArray.Length];
        for(int i = 0 ; i < source.engineAccelerationSpeedArray.Length ; i++){
            wanted.engineAccelerationSpeedArray[i] = source.engineAccelerationSpeedArray[i];
        }
        engineCurrentLevel = source.engineCurrentLevel;

        wanted.engineUnlockMenoyArray = new int[source.engineUnlockMenoyArray.Length];
        for(int i = 0 ; i < source.engineUnlockMenoyArray.Length ; i++){
            wanted.engineUnlockMenoyArray[i] = source.engineUnlockMenoyArray[i];
        }
        wanted.engineUnlockFlagArray = new bool[source.engineUnlockFlagArray.Length];
        for(int i = 0 ; i < source.engineUnlockFlagArray.Length ; i++){
            wanted.engineUnlockFlagArray[i] = source.engineUnlockFlagArray[i];
        }

        // From here on, arrays are shared references to source's arrays, not copies.
        handlingMaxSpeedArray = source.handlingMaxSpeedArray;
        handlingAddSpeedArray = source.handlingAddSpeedArray;
        handlingCurrentLevel = source.handlingCurrentLevel;
        handlingUnlockMenoyArray = source.handlingUnlockMenoyArray;
        handlingUnlockFlagArray = source.handlingUnlockFlagArray;

        nowelBrakingSpeed = source.nowelBrakingSpeed;
        brakingSpeedArray = source.brakingSpeedArray;
        brakingCurrentLevel = source.brakingCurrentLevel;
        brakingUnlockMenoyArray = source.brakingUnlockMenoyArray;
        brakingUnlockFlagArray = source.brakingUnlockFlagArray;

        frameArray = source.frameArray;
        frameCurrentLevel = source.frameCurrentLevel;

        frameUnlockMenoyArray = source.frameUnlockMenoyArray;
        frameUnlockFlagArray = source.frameUnlockFlagArray;

        bodyColorGradeArray = source.bodyColorGradeArray;
        bodyColorCurrentIndex = source.bodyColorCurrentIndex;
        bodyColorUnlockMenoyArray = source.bodyColorUnlockMenoyArray;
        bodyColorUnlockFlagArray = source.bodyColorUnlockFlagArray;

        wheelRadiu = source.wheelRadiu;
        wheelWidth = source.wheelWidth;
        wheelMeshArray = source.wheelMeshArray;
        wheelCurrentIndex = source.wheelCurrentIndex;
        wheelUnlockMenoyArray = source.wheelUnlockMenoyArray;
        wheelUnlockFlagArray = source.wheelUnlockFlagArray;

        bodyRotate  = source.bodyRotate;
        rotateSpeed = source.rotateSpeed;
        maxSteer    = source.maxSteer;
    }

    /// <summary>
    /// Header row of column types, in the same order as ToLongStringFieldName and ToLongString.
    /// Array columns name their element type, and the Vector3 column holds bodyRotate. Adding or
    /// moving a column means editing all three methods together.
    /// </summary>
    public string ToLongStringType(){
        string result = string.Empty;
        AddNextColumeText(ref result,"int");
        AddNextColumeText(ref result,"string");
        AddNextColumeText(ref result,"int");
        AddNextColumeText(ref result,"float");
        AddNextColumeText(ref result,"float");
        AddNextColumeText(ref result,"int");
        AddNextColumeText(ref result,"float");
        AddNextColumeText(ref result,"float");
        AddNextColumeText(ref result,"int");
        AddNextColumeText(ref result,"float");
        AddNextColumeText(ref result,"float");
        AddNextColumeText(ref result,"int");
        AddNextColumeText(ref result,"float");
        AddNextColumeText(ref result," int");
        AddNextColumeText(ref result,"int");
        AddNextColumeText(ref result,"float");
        AddNextColumeText(ref result,"float");
        AddNextColumeText(ref result,"int");
        AddNextColumeText(ref result,"Vector3");
        AddNextColumeText(ref result,"float");
        AddNextColumeText(ref result,"float");

        return result;
    }

    /// <summary>
    /// Twenty-one columns. Current levels, unlock flag arrays, body colors and wheel meshes are not
    /// part of the row.
    /// </summary>
    public string ToLongStringFieldName(){
        string result = string.Empty;
        AddNextColumeText(ref result,"id");
        AddNextColumeText(ref result,"RacerName");
        AddNextColumeText(ref result,"unlockMoney");
        AddNextColumeText(ref result,"engineMaxSpeedArray");
        AddNextColumeText(ref result,"engineAccelerationSpeedArray");
        AddNextColumeText(ref result,"engineUnlockMenoyArray");
        AddNextColumeText(ref result,"handlingMaxSpeedArray");
        AddNextColumeText(ref result,"handlingAddSpeedArray");
        AddNextColumeText(ref result,"handlingUnlockMenoyArray");
        AddNextColumeText(ref result,"nowelBrakingSpeed");
        AddNextColumeText(ref result,"brakingSpeedArray");
        AddNextColumeText(ref result,"brakingUnlockMenoyArray");
        AddNextColumeText(ref result,"frameArray");
        AddNextColumeText(ref result,"frameUnlockMenoyArray");
        AddNextColumeText(ref result,"bodyColorUnlockMenoyArray");
        AddNextColumeText(ref result,"wheelRadiu");
        AddNextColumeText(ref result,"wheelWidth");
        AddNextColumeText(ref result,"wheelUnlockMenoyArray");
        AddNextColumeText(ref result,"bodyRotate");
        AddNextColumeText(ref result,"rotateSpeed");
        AddNextColumeText(ref result,"maxSteer");

        return result;
    }

    /// <summary>
    /// Each value is followed by a tab, so the row ends with a trailing tab. Array fields are
    /// flattened through ConstDataConfigure.Array2String.
    /// </summary>
    public string ToLongString(){
        string result = string.Empty;
        AddNextColumeText(ref result,id.ToString());
        AddNextColumeText(ref result,RacerName);
        AddNextColumeText(ref result,unlockMoney.ToString());
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref engineMaxSpeedArray));
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref engineAccelerationSpeedArray));
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref engineUnlockMenoyArray));
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref handlingMaxSpeedArray));
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref handlingAddSpeedArray));
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref handlingUnlockMenoyArray));
        AddNextColumeText(ref result,nowelBrakingSpeed.ToString());
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref brakingSpeedArray));
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref brakingUnlockMenoyArray));
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref frameArray));
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref frameUnlockMenoyArray));
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref bodyColorUnlockMenoyArray));
        AddNextColumeText(ref result,wheelRadiu.ToString());
        AddNextColumeText(ref result,wheelWidth.ToString());
        AddNextColumeText(ref result,ConstDataConfigure.Array2String(ref wheelUnlockMenoyArray));
        // Vector3.ToString gives text such as "(0.0, 90.0, 0.0)". Dropping its first and last
        // characters leaves "0.0, 90.0, 0.0" in the column.
        AddNextColumeText(ref result,bodyRotate.ToString().Substring(1,bodyRotate.ToString().Length-2));
        AddNextColumeText(ref result,rotateSpeed.ToString());
        AddNextColumeText(ref result,maxSteer.ToString());

        return result;
    }

    /// <summary>
    /// Fills the exported fields from item data. Each list becomes a new array, so later edits to
    /// the item's lists do not reach this instance. id, the current levels, unlock flags, body
    /// colors and wheel meshes are left untouched.
    /// </summary>
    public void Parse(GDEVehiclePerformance2Data itemData){
        RacerName = itemData.RacerName;
        unlockMoney = itemData.unlockMoney;

        // These checks only log. Nothing returns here, so the conversions below still run.
        if(itemData == null){
            Debug.Log("itemData is Null");
        }else if(itemData.engineMaxSpeedArray == null){
            Debug.Log("itemData.engineMaxSpeedArray is Null");
        }

        engineMaxSpeedArray = ListToFloatArray(itemData.engineMaxSpeedArray);
        engineAccelerationSpeedArray = ListToFloatArray(itemData.engineAccelerationSpeedArray);
        engineUnlockMenoyArray = ListToIntArray(itemData.engineUnlockMenoyArray);

        handlingMaxSpeedArray = ListToFloatArray(itemData.handlingMaxSpeedArray);
        handlingAddSpeedArray = ListToFloatArray(itemData.handlingAddSpeedArray);
        handlingUnlockMenoyArray = ListToIntArray(itemData.handlingUnlockMenoyArray);

        nowelBrakingSpeed = itemData.nowelBrakingSpeed;
        brakingSpeedArray = ListToFloatArray(itemData.brakingSpeedArray);
        brakingUnlockMenoyArray = ListToIntArray(itemData.brakingUnlockMenoyArray);

        frameArray = ListToFloatArray(itemData.frameArray);
        frameUnlockMenoyArray = ListToIntArray(itemData.frameUnlockMenoyArray);

        bodyColorUnlockMenoyArray = ListToIntArray(itemData.bodyColorUnlockMenoyArray);

        wheelRadiu = itemData.wheelRadiu;
        wheelWidth = itemData.wheelWidth;
        wheelUnlockMenoyArray = ListToIntArray(itemData.wheelUnlockMenoyArray);

        bodyRotate = itemData.bodyRotate;
        rotateSpeed = itemData.rotateSpeed;
        maxSteer = itemData.maxSteer;

    }

    /// <summary>
    /// Appends the text and a tab to the referenced string in place, and also returns the new
    /// value; the callers here use only the in-place change.
    /// </summary>
    public string AddNextColumeText(ref string targetStr, string columeText){
        targetStr += columeText + "\t";
        return targetStr;
    }

    /// <summary>
    /// ToArray copies the list into a new array; a null list makes it throw NullReferenceException.
    /// </summary>
    public int[] ListToIntArray(List<int> dataList){
        return dataList.ToArray();
    }

    public float[] ListToFloatArray(List<float> dataList){
        return dataList.ToArray();
    }

}
