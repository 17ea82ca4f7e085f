/*
 * Runs a monster collection panel. Awake reads the book table, fills the chapter headers, creates
 * one icon for each book row that has a monster, and collapses every chapter except the first.
 * Clicking an icon calls MonsterInfo, which stores bookId and nowReward. Rewards or RewardChange
 * then send GetBookReward, and the reply handler of the same name marks the role's row as claimed
 * and refreshes the markers. Rows whose baby_id is -1 hold the page reward for a chapter:
 * OnBtnGetReward requests it, ReciveReward settles it, and lastSentID allows only one pending
 * request. ShowRewardIcon and SetUp redraw icons from the role's book rows.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Client;
using GameServer.Model;
using GameLib.GameService;
/// <summary>
/// 图鉴系统
/// </summary>
public class BookController : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently instantiated icon while MonsterBuild runs; each loop pass overwrites
    /// it.
    /// </summary>
    private GameObject monsterPrefab; 
    /// <summary>
    /// Parent of the chapter objects, which are named "1", "2" and so on; every lookup builds its
    /// path from a page_id.
    /// </summary>
    private Transform MissionLine ;  
    /// <summary>
    /// Indexed directly by page_id with length max page_id + 1, so index 0 is unused; only chapter
    /// 1 starts open.
    /// </summary>
    private bool[] isOpen;           //存储地图开的是哪个
    /// <summary>
    /// Number of monster icons built for each page_id, counted in MonsterBuild and used to size
    /// layout shifts.
    /// </summary>
    private int[] monsterHave;       //每张表有怪物的数量
    private List<Base_Book> baseBook;//图鉴表
    private int bookId;              //图鉴表ID
    /// <summary>
    /// Fixed length 12, indexed by page_id, so page ids in the table must stay at or below 11; true
    /// marks a page that has at least one monster.
    /// </summary>
    private bool[] isMissionOpen;
    /// <summary>
    /// Every created icon, named by its book_id, so BookIdStarChange can find one by name.
    /// </summary>
    private List<GameObject> monster =new List<GameObject>();//产生的怪图
    public GameObject rewardPanel;
    public UILabel num;

    private enum IconState { CanGet, CannotGet, HasGot }
    #region 奖励定义

    /// <summary>
    /// Page id of the page reward request still waiting for a reply, or -1 when none is pending.
    /// </summary>
    private int lastSentID = -1;

    #endregion
    /// <summary>
    /// Multiplier sent back by the server for the last monster reward.
    /// </summary>
    private int nowBeiShu;

    /// <summary>
    /// Reply to GetBookReward, registered in Awake; retValue is the multiplier applied to
    /// nowReward.
    /// </summary>
    [MethodType(MethodTypeEnum.Single)]
    [CommandID((ushort)CommandEnum.GetBookReward)]
    public void GetBookReward(int retValue)//奖励仙桃倍数
    {

        // Finds the role's row for the bookId that MonsterInfo set, marks it claimed locally and
        // redraws that page's reward icon, because claiming can make the page reward available.
        foreach (var a in Client.GameRoleData.RoleData.roleBook)
        {
            Role_Book roleBookReward = a;
            if (roleBookReward.book_id==bookId )
            {
                Base_Book baseBookReward = GameFileData.baseData.baseBook.FirstOrDefault((c) => c.book_id == roleBookReward.book_id);
                roleBookReward.is_reward=1;
                ShowRewardIcon(baseBookReward.page_id);
                break;
            }
        }
        nowBeiShu = retValue;
        // Example: nowReward 60000 with multiplier 2 gives 120000, which is above 100000, so it
        // shows 120000/10000 = "12万"; integer division drops the rest, so 125000 also shows "12万".
        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("恭喜你获得了" + (nowReward * nowBeiShu > 100000 ? nowReward * nowBeiShu / 10000 + "万" : (nowReward * nowBeiShu).ToString()) + "金币");

        // Clears this icon's Star and recomputes the per-chapter unclaimed markers.
        BookIdStarChange(bookId);
    }

    /// <summary>
    /// Base reward of the monster last opened in MonsterInfo; GetBookReward multiplies it by
    /// nowBeiShu.
    /// </summary>
    private int nowReward=0;
    /// <summary>
    /// The arrays must be sized before MonsterBuild fills monsterHave and isMissionOpen, and SetUp
    /// and ShowRewardIcon need the icons that MonsterBuild creates.
    /// </summary>
    private void Awake()
    {
        MissionLine= transform.FindChild("MissionLine");

        baseBook = GameFileData.BaseData.baseBook.ToList();
       
        // The largest page_id sets the array lengths, because they are indexed directly by
        // page_id.
        int max = baseBook.Max(c => c.page_id);
     
        isOpen =new bool[max+1];
        isOpen[1] = true;
        isMissionOpen = new bool[12];
        monsterHave = new int[max + 1];
        nowReward = 0;
        nowBeiShu = 0;
        SetBookLineInfo();

        isRewardChange = false;
       
        MonsterBuild();

         SetUp("1");

         ShowRewardIcon(1);
         
         // Lets the client route GetBookReward replies to the method of that name on this
         // instance.
         Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetBookReward", typeof(int));
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    void Close()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 关闭怪物信息界面
    /// </summary>
    void Close2()
    {
        transform.FindChild("MonsterInfoPanel").gameObject.SetActive(false);
    }
    #region 奖励点击接口，奖励点击修改接口
    /// <summary>
    /// Sent as the second request argument: false from Rewards for a plain claim, true from
    /// RewardChange for the paid doubling.
    /// </summary>
    private bool isRewardChange;        //是否选中
    void Rewards()
    {
        // Needs a role row for bookId; is_reward 0 means unclaimed, so the request goes out,
        // otherwise only a message is shown.
        if (Client.GameRoleData.RoleData.roleBook.FirstOrDefault(c => (c.book_id == bookId)).is_reward == 0)
        {
            isRewardChange = false;
            Client.Env.TheU3DClient.BeginInvokeServiceService((ushort)CommandEnum.GetBookReward, bookId, isRewardChange);
        }
        else 
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("奖励已经领取");
        }
        // The info panel closes whether or not a request was sent.
        Close2();
    }
    void SelectCard(GameObject go)
    {
    }
    /// <summary>
    /// 修改图鉴奖励
    /// </summary>
    void RewardChange()
    {
        if (Client.GameRoleData.RoleData.roleBook.FirstOrDefault(c => (c.book_id == bookId)).is_reward == 0)
        {
            isRewardChange = true;
            // The cost is the DoubleBookReward base value parsed as an int; an empty string back
            // from doYouHaveMoney is the only case that sends the request.
            string nVoke = Client.GeneralFunction.doYouHaveMoney((int)GameEnums.MoneyDetailed.YuanBao, int.Parse((Client.GameFileData.BaseData.baseDatas.FirstOrDefault((c) => c.base_id == (int)GameEnums.interfaceBase.DoubleBookReward)).base_value));
            if (nVoke == string.Empty)
            {
                Env.TheU3DClient.BeginInvokeServiceService((ushort)CommandEnum.GetBookReward, bookId, isRewardChange);
            }
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("奖励已经领取");
        }
        Close2();
    }
    #endregion

    #region 怪的描述//点击怪的时候才设置的描述
    /// <summary>
    /// 怪的信息描述
    /// </summary>
    /// <param name="name"></param>
    public void MonsterInfo(string name)
    {
        // Called from an icon click with the icon's name, which MonsterBuild set to the book_id,
        // so name must parse as an int.
        transform.FindChild("MonsterInfoPanel").gameObject.SetActive(true);
        Base_Book basebook = GameFileData.BaseData.baseBook.FirstOrDefault((c) => c.book_id == int.Parse(name));
        Base_Monster baseMonster = GameFileData.BaseData.baseMonsters.FirstOrDefault((c) => c.monster_id == basebook.baby_id);
        transform.FindChild("MonsterInfoPanel/Attribute/ATK").GetComponent<UILabel>().text = baseMonster.monster_ATC.ToString();
        transform.FindChild("MonsterInfoPanel/Attribute/DEF").GetComponent<UILabel>().text = baseMonster.monster_DEF.ToString();
        transform.FindChild("MonsterInfoPanel/Attribute/HP").GetComponent<UILabel>().text = baseMonster.monster_HP.ToString();
        transform.FindChild("MonsterInfoPanel/Attribute/SPD").GetComponent<UILabel>().text = baseMonster.monster_SPD.ToString();
        transform.FindChild("MonsterInfoPanel/AttributeL/Name").GetComponent<UILabel>().text = baseMonster.monster_name.ToString();
        // Uses the same formatting as the reward message: 250000 shows "25万", while 100000 shows
        // "100000" because the test is strictly greater.
        transform.FindChild("MonsterInfoPanel/RewardNum").GetComponent<UILabel>().text = basebook.baby_reward > 100000 ? basebook.baby_reward / 10000 + "万" : basebook.baby_reward.ToString();

        transform.FindChild("MonsterInfoPanel/Label").GetComponent<UILabel>().text ="花费"+GameFileData.BaseData.baseDatas.FirstOrDefault((c)=>c.base_id==(int)GameEnums.interfaceBase.DoubleBookReward).base_value+"元宝可获得奖励翻倍的机会哟~";       
        transform.FindChild("MonsterInfoPanel/Reward").GetComponent<UILabel>().text = "恭喜您点亮" + baseMonster.monster_name.ToString() + "的图鉴";
        transform.FindChild("MonsterInfoPanel/JieShao").GetComponent<UILabel>().text ="  "+ baseMonster.introduction;

        // Kept so the GetBookReward reply can compute the gold shown.
        nowReward = basebook.baby_reward;
        transform.FindChild("MonsterInfoPanel/MonsterPic/Monster").GetComponent<UISprite>().atlas = Resources.Load<UIAtlas>("Common/Atlases/" + baseMonster.monster_badyatlas);//怪的大图
        transform.FindChild("MonsterInfoPanel/MonsterPic/Monster").GetComponent<UISprite>().spriteName = baseMonster.monster_bodysprite;
        transform.FindChild("MonsterInfoPanel/MonsterPic/Monster").GetComponent<UISprite>().MakePixelPerfect();
        // Set last; Rewards and RewardChange send this id.
        bookId = basebook.book_id;
    }
    #endregion
    /// <summary>
    /// 开关图鉴表
    /// </summary>
    /// <param name="go"></param>
    void OpenOrClose(GameObject go)
    {
        // The clicked header's name is its chapter number, which also indexes isOpen and
        // monsterHave.
        int id = int.Parse(go.name);             //找到是哪张地图
        
        int num = 0;
        for (int i = 1; i < id; i++)
        {
            num += monsterHave[i];
        }
        // Collapsing moves every later chapter up by (monsterHave[id]/8+1)*80 and expanding moves
        // them down by the same amount, so repeated toggles return to the start position; 10
        // monsters gives (1+1)*80 = 160.
        if (isOpen[id])         
        {
            isOpen[id] = false;
            for (int i = 1; i <= monsterHave[id]; i++)        //把所有的怪都关了
            {
                MissionLine.FindChild(id + "/Panel").gameObject.SetActive(false);
            }
            for (int i = id + 1; i < monsterHave.Length; i++)
            {
                MissionLine.FindChild(i.ToString()).transform.localPosition = new Vector3(MissionLine.FindChild(i.ToString()).transform.localPosition.x,
                                                                                          MissionLine.FindChild(i.ToString()).transform.localPosition.y + (monsterHave[id]/8+1) * 80,
                                                                                          MissionLine.FindChild(i.ToString()).transform.localPosition.z);
            }
            // The reward icon is hidden while collapsed; ShowRewardIcon decides its state again on
            // expand.
            MissionLine.FindChild(id + "/RewardIcon").gameObject.SetActive(false);
        }
        else
        {
            isOpen[id] = true;
            for (int i = id + 1; i < monsterHave.Length; i++)
            {
                MissionLine.FindChild(i.ToString()).transform.localPosition = new Vector3(
                                                                                           MissionLine.FindChild(i.ToString()).transform.localPosition.x,
                                                                                           MissionLine.FindChild(i.ToString()).transform.localPosition.y - (monsterHave[id]/8+1) * 80,
                                                                                           MissionLine.FindChild(i.ToString()).transform.localPosition.z);
            }
            ShowRewardIcon(id);
            // Shows the panel and unlocks the icons the role owns in this chapter.
            SetUp(go.name);//设置Panel里 是小怪还是问号
        }
    }
    /// <summary>
    /// 根据图鉴表的设定来创建怪物的物体
    /// </summary>
    private void MonsterBuild()
    {
        foreach (var bd in baseBook)
        {
            var basedata = bd;
            // Rows with baby_id -1 are page reward rows and get no icon.
            if (basedata.baby_id != -1)
            {
                isMissionOpen[basedata.page_id] = true;
                monsterPrefab = Instantiate(Resources.Load<GameObject>("Book/Monster")) as GameObject;
                monsterPrefab.transform.parent = MissionLine.FindChild(basedata.page_id + "/Panel").transform;
                monsterPrefab.transform.localPosition = new Vector3(0, 0, 0);
                monsterPrefab.transform.localScale = new Vector3(1, 1, 1);
                // The book_id name is what MonsterBookController passes to MonsterInfo and what
                // the sprite paths below rely on, so it is set before those lookups.
                monsterPrefab.name = basedata.book_id.ToString();
                Base_Monster baseMonster = GameFileData.BaseData.baseMonsters.FirstOrDefault((c) => c.monster_id == basedata.baby_id);
                 // Asks the UIGrid to lay out its children again after this one is added.
                 MissionLine.FindChild(basedata.page_id + "/Panel").GetComponent<UIGrid>().repositionNow=true;//深坑
                 MissionLine.FindChild(basedata.page_id + "/Panel/" + basedata.book_id + "/NPC").GetComponent<UISprite>().atlas = Resources.Load<UIAtlas>("Common/Atlases/" + baseMonster.monster_atlas);//小头像
                MissionLine.FindChild(basedata.page_id + "/Panel/" + basedata.book_id + "/NPC").GetComponent<UISprite>().spriteName = baseMonster.monster_sprite;
                monsterHave[basedata.page_id]++;
                monster.Add(monsterPrefab);
            }
        }
        // Chapters 2 to 11 start collapsed, matching isOpen, where only index 1 is true.
        for (int i = 2; i <= 11; i++)
        {
            MissionLine.FindChild(i + "/Panel").gameObject.SetActive(false);
        }
        // Pages with no monster rows lose their chapter object; Unity destroys objects at the end
        // of the frame, so the shift loop below still finds them.
        for (int i = 1; i<=11; i++)
        {
            if (!isMissionOpen[i])
            {
                Destroy(MissionLine.FindChild(i.ToString()).gameObject);
            }
           
        }
        #region 位移
        // Chapter 1 starts open, so chapters 2 to 11 are pushed down by its height; 5 monsters
        // there gives (0+1)*80 = 80.
        for (int i = 2; i <= 11; i++)
        { 
                MissionLine.FindChild((i ).ToString()).transform.localPosition = new Vector3(MissionLine.FindChild((i ).ToString()).transform.localPosition.x,
                                                                         MissionLine.FindChild((i).ToString()).transform.localPosition.y - (monsterHave[1] / 8 + 1) * 80,
                                                                         MissionLine.FindChild((i ).ToString()).transform.localPosition.z);
        }
        #endregion


    }
    /// <summary>
    /// 领取奖励
    /// </summary>
    /// <param name="obj"></param>
    void OnBtnGetReward(GameObject obj)
    {

        // Ignores clicks while a page reward request is pending.
        if (lastSentID== -1)
        {
            //判断是不是没亮哦
            if (!obj.transform.FindChild("Lock").gameObject.activeSelf)
            {
                // The icon's parent is the chapter object, whose name is the page id.
                lastSentID = int.Parse(obj.transform.parent.name);
                Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReciveReward", typeof(int));
                Env.TheU3DClient.BeginInvokeServiceService((ushort)CommandEnum.GetPageReward, lastSentID);
            }
        }
        
    }
    /// <summary>
    /// 领取图鉴奖励的回调函数
    /// </summary>
    /// <param name="retValue">如果为-1则领取失败，如果不为-1则为领取振奋的元宝</param>
    [MethodType(MethodTypeEnum.Single)]
    [CommandID((ushort)CommandEnum.GetPageReward)]
    public void ReciveReward(int retValue)
    {

        // -1 means the claim failed; any other value is the amount of 元宝 received.
        if (retValue > -1)
        {
            num.text = retValue + "元宝";    
            rewardPanel.SetActive(true);
            //图标修改
            MissionLine.FindChild(lastSentID + "/RewardIcon").gameObject.SetActive(false);
            //数据保存
            Base_Book bb =GameFileData.baseData.baseBook.Where(b => (b.page_id == lastSentID && b.baby_id == -1)).FirstOrDefault();
            if (bb!=null)
            {
                Role_Book rb = GameRoleData.RoleData.roleBook.Where(br => (br.book_id == bb.book_id)).FirstOrDefault();
                if (rb!=null)
                {
                    rb.is_reward = 1;
                }
                else
                {
                    GameRoleData.RoleData.roleBook.Add(new Role_Book { book_id = bb.book_id, is_reward = 1 });
                }
            }
        }
        // Cleared on success and failure alike, so another request can be made.
        lastSentID = -1;

    }

    void OnBtnCloseRewardPanel()
    { 
        rewardPanel.SetActive(false);
    }
    #region 奖励图标显示
    /// <summary>
    /// 显示奖励领取图标
    /// </summary>
    /// <param name="copyID"></param>
    private void ShowRewardIcon(int copyID)
    {
        IconState iconType = IconState.CannotGet;
        GameObject icon = MissionLine.FindChild(copyID + "/RewardIcon").gameObject;//找到对应的按钮
      
        //找到该副本中的图鉴表
        Base_Book bookData =GameFileData.baseData.baseBook.Where(bb=>(bb.page_id==copyID&&bb.baby_id==-1)).FirstOrDefault();
        if (bookData!=null)
        {
            //1.图鉴是否领取过
            Role_Book rboook= GameRoleData.RoleData.roleBook.Where(rb=>(rb.book_id==bookData.book_id)).FirstOrDefault();

            // Any role row for it counts as already claimed, whatever its is_reward value.
            if (rboook !=null)
            {
                iconType = IconState.HasGot;
            }
        }
        else
        {
            L.E("The copy_id in role data error! copy_id:" + copyID);
        }
        if (iconType!=IconState.HasGot)
        {
            //2.是否能领取图鉴奖励，是否在福利表里有该副本的数据
            List<Base_Book> data = GameFileData.baseData.baseBook.Where(bb => (bb.page_id == copyID&&!(bb.baby_id==-1))).ToList();
            if (data != null && data.Count >= 1)
            {
                foreach (var item in data)
                {
                    Role_Book rboook = GameRoleData.RoleData.roleBook.Where(rb => (rb.book_id == item.book_id)).FirstOrDefault();
                    //检查相应的role_book是否已经存在
                    if (rboook == null || rboook.is_reward != 1)
                    {
                        iconType = IconState.CannotGet; break;
                    }
                    else
                    {
                        iconType = IconState.CanGet;
                    }
                }
            }
        }
        // HasGot hides the icon; the other two states show it, with Lock hidden only for CanGet.
        switch (iconType)
        {
            case IconState.HasGot: icon.SetActive(false); break;
            case IconState.CanGet: icon.transform.FindChild("Lock").gameObject.SetActive(false); icon.SetActive(true); break;
            case IconState.CannotGet: icon.transform.FindChild("Lock").gameObject.SetActive(true); icon.SetActive(true); break;
        }
    }
    #endregion
    #region 图鉴任务线上的描述和章节图标初始化

    /// <summary>
    /// 设置章节描述
    /// </summary>
    private void SetBookLineInfo()
    {
        // Counts only groups with group_type 1, in table order, so the nth such group fills
        // chapter n.
        int copyID = 1;

        foreach (var gp in Client.GameFileData.BaseData.baseCopyGroup)
        {
            if (gp.group_type == 1)
            {
                transform.FindChild("MissionLine/" + copyID + "/MissionName").GetComponent<UILabel>().text = gp.group_name + "\n" + gp.introduction;
                transform.FindChild("MissionLine/" + copyID + "/Back").GetComponent<UISprite>().spriteName = gp.base_group_id.ToString();
                // Pads the scene number to two digits: 7 becomes "07" and 12 stays "12".
                if (gp.group_scene < 10)
                {
                    transform.FindChild("MissionLine/" + copyID + "/MissionIcon").GetComponent<UISprite>().spriteName = "0" + gp.group_scene;
                }
                else
                {
                    transform.FindChild("MissionLine/" + copyID + "/MissionIcon").GetComponent<UISprite>().spriteName = gp.group_scene.ToString();
                }
                transform.FindChild("MissionLine/" + copyID + "/MissionIcon").GetComponent<UISprite>().MakePixelPerfect();
                // Shrinks the icon to 0.68 of the size MakePixelPerfect gave it.
                transform.FindChild("MissionLine/" + copyID + "/MissionIcon").localScale = new Vector3((transform.FindChild("MissionLine/" + copyID + "/MissionIcon").localScale.x) * 0.68f, (transform.FindChild("MissionLine/" + copyID + "/MissionIcon").localScale.y) * 0.68f, 1);

                copyID++;
            }
        }
    }
    #endregion
    /// <summary>
    /// 设置监听或者取消监听
    /// </summary>
    private void SetUp(string name)
    {
        // Both locals parse the chapter number; the local bookId hides the field, so the field
        // keeps the value from MonsterInfo.
        int retChapterId = int.Parse(name);
        int bookId = int.Parse(name);//点击开启时传过来的章节数
        
        MissionLine.FindChild(bookId + "/Panel").gameObject.SetActive(true);

        #region 
        // Clears the unclaimed markers on chapters 1 to 7 before setting them again from the role
        // rows.
        for (int i = 1; i <= 7; i++)
        {
            MissionLine.FindChild(i + "/RewardL").GetComponent<UILabel>().text =string.Empty ;
            MissionLine.FindChild(i + "/GanTan").gameObject.SetActive(false);
        }
            // For each role row: an unclaimed row marks its chapter; a monster row in this chapter
            // gets its cover hidden, a normal frame and its collider enabled; and an unclaimed row
            // in this chapter also shows a Star.
            foreach (var a in Client.GameRoleData.RoleData.roleBook)
            {
                Base_Book baseBookData1 = GameFileData.BaseData.baseBook.FirstOrDefault((c) => c.book_id == a.book_id);

                if (a.is_reward == 0)
                {
                    MissionLine.FindChild(baseBookData1.page_id + "/RewardL").GetComponent<UILabel>().text = "可领取奖励";
                    MissionLine.FindChild(baseBookData1.page_id + "/GanTan").gameObject.SetActive(true);
                }
                if (baseBookData1.page_id == retChapterId&&baseBookData1.baby_id!=-1)//当是这一章数并且是怪物的时候才亮<--
                {

                    MissionLine.FindChild(retChapterId + "/Panel/" + baseBookData1.book_id + "/Sprite").gameObject.SetActive(false); 
                    MissionLine.FindChild(retChapterId + "/Panel/" + baseBookData1.book_id + "/Back").GetComponent<UISprite>().spriteName = "_0035_putongtouxiangkuang";
                    MissionLine.FindChild(retChapterId + "/Panel/" + baseBookData1.book_id).GetComponent<BoxCollider>().enabled = true;
                }
              if (a.is_reward == 0 && baseBookData1.page_id == retChapterId) {//点亮但没领取的时候是amin
                  MissionLine.FindChild(retChapterId + "/Panel/" + baseBookData1.book_id + "/Star").gameObject.SetActive(true);
              }
            }
        #endregion
    }

    /// <summary>
    /// 点开怪物的时候变为没有Star
    /// </summary>
    /// <param name="bookID"></param>
    private void BookIdStarChange(int bookID)//领取奖励成功的回调函数
    {
        // Hides the Star on the icon whose name matches the claimed book id.
        foreach (var g in monster)
        {
            if (g.name == bookID.ToString())
            {
                g.transform.FindChild("Star").gameObject.SetActive(false);
            }
        }
        #region 查找是否还有没领取的，有的话继续显示！
        // Repeats SetUp's marker pass so that a chapter keeps its marker while any of its rows is
        // still unclaimed.
        for (int i = 1; i <= 7; i++)
        {
            MissionLine.FindChild(i + "/RewardL").GetComponent<UILabel>().text =string.Empty ;
            MissionLine.FindChild(i + "/GanTan").gameObject.SetActive(false);
        }
        foreach (var a in Client.GameRoleData.RoleData.roleBook)
        {
            Base_Book baseBookData1 = GameFileData.BaseData.baseBook.FirstOrDefault((c) => c.book_id == a.book_id);
            if (a.is_reward == 0)
            {
                MissionLine.FindChild(baseBookData1.page_id + "/RewardL").GetComponent<UILabel>().text = "可领取奖励";
                MissionLine.FindChild(baseBookData1.page_id + "/GanTan").gameObject.SetActive(true);
            }
            }
        #endregion
    }
}
