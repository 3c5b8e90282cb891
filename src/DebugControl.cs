/*
 * Drives an in-game debug panel. Update samples the frame rate over half-second real-time windows,
 * turns the auto-attack slider into timed TouchAttack calls, and refreshes the coin preview when
 * the money slider moves. Public methods act as UI handlers that jump stages or waves, spawn
 * rewards, toggle flags and reload the scene, mostly through the MainGameControl,
 * FieldMainControl, WaveControl and MainUI singletons. The static self is set in Awake, and Start
 * parks the panel off-screen so that OnOff can slide it in.
 */
using UnityEngine;

public class DebugControl : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it holds the most recently awakened instance.
    /// </summary>
    public static DebugControl self;
    public GameObject baseObj;
    public GameObject dbtextObj;
    int frameCount;
    float prevTime = 0f;
    
    public UnityEngine.UI.Text fpstext;
    public UnityEngine.UI.Text versiontext;
    public UnityEngine.UI.Text dbtexttext;
    
    public BigCalNum testnum = new BigCalNum(0,0);

    /// <summary>
    /// State for StageTestDebug: seconds since the last jump, the stage number reached (-1 once
    /// finished), and a count of jumps for the log.
    /// </summary>
    float stdcnt = 0f;
    int stdindex = 0;
    int stdint = 0;

    public GameObject moneySlider;
    public UnityEngine.UI.Text nowMoneySliderpar;
    public GameObject moneyGenerateBtn;
    public float MoneySlideNum = 0f;
    public float prevMoneySlideNum = 0f;
    BigCalNum GenerateMBCN = new BigCalNum(0,0);
    public GameObject AASlider;
    public float AAspeed;
    public UnityEngine.UI.Text nowSliderpar;
    float AutoAttackCnt = 0f;

    void Awake(){
        self = this;
    }
	
	void Update () {
	    ++frameCount;

        // Uses realtimeSinceStartup, so the reading ignores time scale; for example, 30 frames
        // over 0.5 s shows 60fps.
        var deltaTime = Time.realtimeSinceStartup - prevTime;

        if (deltaTime >= 0.5f)
        {
            fpstext.text = string.Format("{0}fps", frameCount / deltaTime);
            frameCount = 0;
            prevTime = Time.realtimeSinceStartup;
        }
        
        if(AASlider.activeSelf){
            // Rounded up, so a slider at 2.3 gives 3 attacks per second. The value is read only
            // while the slider is shown, so hiding it other than through SliderONOFF keeps the
            // last speed.
            AAspeed = Mathf.Ceil(AASlider.GetComponent<UnityEngine.UI.Slider>().value) ;
            nowSliderpar.text = AAspeed + "回/秒";
        }
        if(AAspeed > 0f){
            AutoAttackDebug();
        }

        if(moneySlider.activeSelf){
            // Rounded down to a whole number before the int cast used for BigCalNum, so 2.7
            // becomes 2.
            MoneySlideNum = Mathf.Floor(moneySlider.GetComponent<UnityEngine.UI.Slider>().value);
        }
        if(MoneySlideNum >= 0f){
            MoneyGenerateView();
        }

    }

    void StageTestDebug(){
        //ステージ切り替えテスト
        if(stdindex >= 0){
            // Every 0.7 s this advances the stage by 5 and logs it. Once the index passes MAXSTAGE
            // it becomes -1, which stops further jumps, and because StageChange clamps, the final
            // jump lands on MAXSTAGE.
            stdcnt += Time.deltaTime;
            if(stdcnt > 0.7f){
                stdcnt = 0f;
                stdindex += 5;

                ++stdint;
                StageChange(stdindex.ToString());

                Debug.Log("[" + stdint + "] Stage:" + stdindex + " Name:" + MainGameControl.self.stageMainData.name);

                if(stdindex > MainGameControl.self.MAXSTAGE){
                    stdindex = -1;
                }
            }
        }
    }

    void Start(){

        Vector2 tpos = baseObj.transform.localPosition;
        // Moves the panel left by its own width so it starts hidden; OnOff treats a negative x as
        // hidden.
        tpos.x = baseObj.GetComponent<RectTransform>().sizeDelta.x * -1;
        baseObj.transform.localPosition = tpos;

    }
    

    public void OnOff(){
        Vector2 tpos = baseObj.transform.localPosition;
        if(baseObj.transform.localPosition.x < 0f){
            tpos.x = 0f;
            versiontext.gameObject.SetActive(true);
        }else{
            tpos.x = baseObj.GetComponent<RectTransform>().sizeDelta.x * -1;
            versiontext.gameObject.SetActive(false);
        }
        baseObj.transform.localPosition = tpos;

    }

    public void MoneyGenerateNow(){
        GenerateMBCN = new BigCalNum(100,(int)MoneySlideNum);
        MainGameControl.self.GetCoin(GenerateMBCN);
    }

    public void MoneyGenerateView(){
        // Rebuilds the label only when the floored value has changed. Since both values start at
        // 0, the first text comes from MoneyGenerateONOFF.
        if(MoneySlideNum != prevMoneySlideNum){
            prevMoneySlideNum = MoneySlideNum;
        }else{
            return;
        }

        GenerateMBCN = new BigCalNum(100,(int)MoneySlideNum);
        nowMoneySliderpar.text = BigCalNum.ConvertString(GenerateMBCN);
    }

    public void MoneyGenerateONOFF(){

        if(!moneySlider.activeSelf){

            moneySlider.SetActive(true);
            moneyGenerateBtn.SetActive(true);
            GenerateMBCN = new BigCalNum(100,(int)MoneySlideNum);
            nowMoneySliderpar.text = BigCalNum.ConvertString(GenerateMBCN);

        }else{

            moneySlider.SetActive(false);
            moneyGenerateBtn.SetActive(false);

        }
    }
    public void AutoAttackDebug(){
        AutoAttackCnt += 1f * Time.deltaTime;
        // With AAspeed 4 this is 0.25 s. The counter is zeroed rather than reduced, so leftover
        // time is dropped and the real rate runs slightly under the target.
        float maxTime = 1f/AAspeed;

        if(AutoAttackCnt > maxTime){
            AutoAttackCnt = 0f;
            MainGameControl.self.MainDMG.TouchAttack("def");
        }

    }

    public void SliderONOFF(){

        if(!AASlider.activeSelf){

            AASlider.SetActive(true);

        }else{

            AASlider.SetActive(false);
            // Resetting the slider to its minimum and zeroing AAspeed stops AutoAttackDebug,
            // because Update calls it only while AAspeed is above zero.
            AASlider.GetComponent<UnityEngine.UI.Slider>().value = AASlider.GetComponent<UnityEngine.UI.Slider>().minValue;
            AAspeed = 0f;

        }
    }

    public void ResetGame(){
        MainGameControl.self.DataReset();
        // Reloads the BGroup scene after DataReset so the game restarts from the reset data.
        Application.LoadLevel("BGroup");        
    }

    public void FairySpawn(){
        FieldMainControl.self.SetUpBento("coin","20.00T",false);
    }

    public void FairySpawnDef(){
        WaveControl.self.BentoLotFunc("debug");
    }

    public void RelicSpawn(){
        MainGameControl.self.GetArtifactRelic(100000);

        FieldMainControl.self.CreateRelic(20000,default(Vector3));
        FieldMainControl.self.CreateRelic(20000,default(Vector3));
        FieldMainControl.self.CreateRelic(20000,default(Vector3));
        FieldMainControl.self.CreateRelic(20000,default(Vector3));
        FieldMainControl.self.CreateRelic(20000,default(Vector3));
    }

    public void GemSpawn(){
        MainGameControl.self.GetGem(10000);
        FieldMainControl.self.CreateGem(2000,default(Vector3));
        FieldMainControl.self.CreateGem(2000,default(Vector3));
        FieldMainControl.self.CreateGem(2000,default(Vector3));
        FieldMainControl.self.CreateGem(2000,default(Vector3));
        FieldMainControl.self.CreateGem(2000,default(Vector3));

    }

    public void GigaMoneySpawn(){
        FieldMainControl.self.CreateCoin(new BigCalNum(9999,50),default(Vector3));
    }

    public void StageChange(string no){
        int tint;
        // Non-numeric input is ignored; numbers are clamped to 1..MAXSTAGE, so "0" gives stage 1.
        if(!int.TryParse(no, out tint)){
            return;
        }

        if(tint < 1){
            tint = 1;
        }
        if(tint > MainGameControl.self.MAXSTAGE){
            tint = MainGameControl.self.MAXSTAGE;
        }
        
        MainGameControl.self.stageMainData.stage = tint;
        // Ends any boss fight and clears enemies before RefereshStage rebuilds the field for the
        // new stage.
        MainUI.self.BossBattleEnd();
        FieldMainControl.self.EnemyErace();
        MainGameControl.self.RefereshStage();

    }

    public void StageWave(string no){
        int tint;
        if(!int.TryParse(no, out tint)){
            return;
        }

        if(tint < 1){
            tint = 1;
        }
        // Same clamping as StageChange, with maxWave() as the upper bound.
        if(tint > WaveControl.self.maxWave()){
            tint = WaveControl.self.maxWave();
        }
        
        MainGameControl.self.stageMainData.nowwave = tint;
        MainUI.self.BossBattleEnd();
        FieldMainControl.self.EnemyErace();
        MainGameControl.self.RefereshStage();

    }

    public void BossRespawn(){
        
        // Acts only when the current wave is at or past maxWave().
        if(MainGameControl.self.stageMainData.nowwave >= WaveControl.self.maxWave()){
            MainGameControl.self.stageMainData.miniName = string.Empty;
            MainGameControl.self.stageMainData.miniType = string.Empty;
            MainGameControl.self.stageMainData.bossName = string.Empty;

            MainUI.self.BossBattleStop();
            FieldMainControl.self.EnemyErace();
            MainGameControl.self.RefereshStage();
        }
    }

    public void ChestSpawn(){
        
        // Acts only before the last wave, and sets goldChest to 1 before the refresh.
        if(MainGameControl.self.stageMainData.nowwave < WaveControl.self.maxWave()){
            MainGameControl.self.stageMainData.miniName = string.Empty;
            MainGameControl.self.stageMainData.miniType = string.Empty;
            MainGameControl.self.stageMainData.bossName = string.Empty;
            MainGameControl.self.stageMainData.goldChest = 1;

            MainUI.self.BossBattleStop();
            FieldMainControl.self.EnemyErace();
            MainGameControl.self.RefereshStage();
        }
    }

    public void TutoEnd(){
        // Runs once: after tutorial is raised to 1000 and saved, later calls do nothing.
        if(SavableSingleton<SaveData>.Instance.SETData.tutorial < 1000){
            SavableSingleton<SaveData>.Instance.SETData.tutorial = 1000;
            MainGameControl.self.AllSave();
            Application.LoadLevel("BGroup");        
        }

    }

    public void RandomMurder(){

        MainGameControl.self.HeroMurder();

    }

    public void DBTextONOFF(){
        if(dbtextObj.activeSelf){
            dbtextObj.SetActive(false);
        }else{
            dbtextObj.SetActive(true);
        }
    }

    public void AutoAttack(){
        if(MainGameControl.self.AutoAttackFlag){
            MainGameControl.self.AutoAttackFlag = false;
        }else{
            MainGameControl.self.AutoAttackFlag = true;
        }
    }
}
