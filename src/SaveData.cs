/*
 * Holds persistent progress and options as bit flags: opened and cleared stories, opened and
 * selected trains, and one word of option switches. Each flag set has a Get/Set pair that
 * exchanges uint arrays for storage. The constructor and Init reset everything to the starting
 * unlocks. Train queries and setters treat a fixed list of numbers specially: those bypass the
 * ShowMax cap, while any other number at or above ShowMax reads as locked and cannot be opened or
 * used.
 */
using UnityEngine;

//セーブ可能にセレクトする配列
public class SaveData
{
    //ストーリーの開通
    public cBit32Array OpenStoryFlg;
    public cBit32Array ClearStoryFlg;

    //形式の開通
    public cBit32Array OpenTrainFlg;
    //形式の使用選択
    public cBit32Array UseTrainFlg;
    //各オプション
    public cBit32 OptionFlg;

    //コンストラクタ
    public SaveData()
    {
        // Integer division rounds SaveOrgMax / 32 up. SaveOrgMax = 40 gives (40 + 31) / 32 = 2, 64
        // also gives 2, and 65 gives 3.
        int cnt = (Define.SaveOrgMax + 31) / 32;
        OpenStoryFlg = new cBit32Array(2);
        ClearStoryFlg = new cBit32Array(2);
        OpenTrainFlg = new cBit32Array(cnt);
        UseTrainFlg = new cBit32Array(cnt);
        OptionFlg = new cBit32();
        // Init both clears the flags and reapplies the defaults, so a new instance already holds
        // the starting unlocks.
        Init();
    }

    /// <summary>
    /// The clear steps run before SetDefaultData, so calling this on a loaded instance discards the
    /// loaded flags and options and returns to the starting state.
    /// </summary>
    public void Init()
    {
        OpenStoryFlg.Init();
        ClearStoryFlg.Init();
        OpenTrainFlg.Init();
        UseTrainFlg.Init();
        InitOption();

        SetDefaultData();
    }

    //オプションの値を初期化
    public void InitOption()
    {
        // Six options start on here. The music unlocks and OpTrainRand are not set by this method.
        OptionFlg.Init();
        OptionFlg.SetFlg((uint)Define.eOption.LightEffect, true);//光の効果
        OptionFlg.SetFlg((uint)Define.eOption.Rain, true);//雨の演出
        OptionFlg.SetFlg((uint)Define.eOption.Ref, true);//線路反射

        OptionFlg.SetFlg((uint)Define.eOption.KQSound, true);//車窓モードのSound
        OptionFlg.SetFlg((uint)Define.eOption.CS_Tokyo, true);//Tokyo
        OptionFlg.SetFlg((uint)Define.eOption.GN_Sound, true);//GNSound

    }

    //最初から開いている形式を設定する】
    public void SetDefaultData()
    {
        //初期設定のストーリーモードにする
        OpenStoryFlg.SetFlg((int)Define.eStory.eHX200, true);

        //初期表示の形式
        OpenTrainFlg.SetFlg((int)Define.eOrg.Ojh100, true);
        OpenTrainFlg.SetFlg((int)Define.eOrg.Keikyu600, true);
        // The plain numbers here are train indices. Many of them also appear in the isNewTrain
        // list, so they stay openable and usable even at or above ShowMax.
        OpenTrainFlg.SetFlg(1, true);
        OpenTrainFlg.SetFlg(2, true);
        OpenTrainFlg.SetFlg(3, true);
        OpenTrainFlg.SetFlg(4, true);
        OpenTrainFlg.SetFlg(5, true);
        OpenTrainFlg.SetFlg(6, true);
        OpenTrainFlg.SetFlg(7, true);
        OpenTrainFlg.SetFlg(8, true);
        OpenTrainFlg.SetFlg(9, true);
        OpenTrainFlg.SetFlg(10, true);
        OpenTrainFlg.SetFlg(33, true);
        OpenTrainFlg.SetFlg(13, true);
        OpenTrainFlg.SetFlg(14, true);
        OpenTrainFlg.SetFlg(15, true);
        OpenTrainFlg.SetFlg(18, true);
        OpenTrainFlg.SetFlg(24, true);
        OpenTrainFlg.SetFlg(19, true);
        OpenTrainFlg.SetFlg(26, true);
        OpenTrainFlg.SetFlg(30, true);
        OpenTrainFlg.SetFlg(12, true);
        OpenTrainFlg.SetFlg(28, true);
        OpenTrainFlg.SetFlg(20, true);
        OpenTrainFlg.SetFlg(21, true);
        OpenTrainFlg.SetFlg(23, true);
        OpenTrainFlg.SetFlg(22, true);
        OpenTrainFlg.SetFlg(27, true);
        OpenTrainFlg.SetFlg(29, true);
        OpenTrainFlg.SetFlg(31, true);
        OpenTrainFlg.SetFlg(32, true);
        OpenTrainFlg.SetFlg(25, true);
        OpenTrainFlg.SetFlg(16, true);
        OpenTrainFlg.SetFlg(17, true);
        OpenTrainFlg.SetFlg(11, true);


        //デフォルトで使う物
        UseTrainFlg.SetFlg((int)Define.eOrg.Ojh100, true);
        UseTrainFlg.SetFlg((int)Define.eOrg.Keikyu600, true);
    }

    //ストーリーの開通
    public void SetOpenStory( uint [] p )
    {
        // The first story is forced open after loading so an empty or old save still starts somewhere.
        OpenStoryFlg.Set( p );
        //最初のストーリーは常に開通
        OpenStoryFlg.SetFlg((int)Define.eStory.eHX200, true);
    }
    /// <summary>
    /// Returns the flags as a uint array for storage. SetOpenStory(uint[]) is the matching load
    /// step.
    /// </summary>
    public uint[] GetOpenStory()
    {
        return OpenStoryFlg.Get();
    }

    //ストーリーの開通
    public void SetClearStory( uint [] p )
    {
        ClearStoryFlg.Set( p );
    }

    public uint[] GetClearStory()
    {
        return ClearStoryFlg.Get();
    }

    //開通形式等
    public void SetOpenTrain( uint [] p )
    {
        // Loading the open trains also marks the two default trains in use again, so they are
        // selectable after this load step.
        OpenTrainFlg.Set( p );

        //2つのデータはデフォルトで登録
        UseTrainFlg.SetFlg((int)Define.eOrg.Keikyu600, true);                           
        UseTrainFlg.SetFlg((int)Define.eOrg.Ojh100, true);                           
    }

    //使用の形式0
    public uint[] GetOpenTrain()
    {
        return OpenTrainFlg.Get();
    }

    public void SetUseTrain( uint [] p )
    {
        UseTrainFlg.Set(p);
    }

    public uint[] GetUseTrain()
    {
        return UseTrainFlg.Get();
    }


    //オプション
    public void SetOption(uint[] p)
    {
        // Only p[0] is read, matching the one-element array that GetOption returns. An empty array
        // throws IndexOutOfRangeException.
        OptionFlg.Set(p[0]);
    }
    public uint [] GetOption()
    {
        uint[] p = { OptionFlg.GetFlg() };
        return p;
    }



    //プレイ可能なステージの開通をアクセス
    public void SetOpenStory(Define.eStory story)
    {
        // This overload sets a single story flag, unlike the uint[] overload used for stored data.
        OpenStoryFlg.SetFlg((int)story, true);
    }

    //ステージがオープンしているかのチェック
    public bool IsOpenStory(Define.eStory story)
    {
        return OpenStoryFlg.ChkFlg((int)story);
    }

    //クリアしたステージの開通
    public void SetClearStory(Define.eStory story)
    {
        ClearStoryFlg.SetFlg((int)story, true);
    }

    //クリアしたステージの開通
    public bool IsClearStory(Define.eStory story)
    {
        return ClearStoryFlg.ChkFlg((int)story);
    }





    //飛び飛びのは無条件で解放
    bool isNewTrain(int no)
    {
        // Numbers in this list skip the ShowMax cap in every train query and setter.
        // GetOpenTrainCnt also counts them even when their flag is off.
        return (
            (no == 33) ||
            (no == 13) ||
            (no == 19) ||
            (no == 18) ||
            (no == 24) ||
            (no == 26) ||
            (no == 30) ||
            (no == 12) ||
            (no == 28) ||
            (no == 20) ||
            (no == 21) ||
            (no == 22) ||
            (no == 27) ||
            (no == 29) ||
            (no == 31) ||
            (no == 32) ||
            (no == 25) ||
            (no == 16) ||
            (no == 34) ||
            (no == 11) ||
            (no == 17) ||
            (no == 23) ||
            (no == 14) ||
            (no == 15)
      );
    }

    //解放している数をチェック
    public int GetOpenTrainCnt()
    {
        int cnt = 0;
        // Each listed number below SaveOrgMax adds 1 whether it is opened or not. Any other number
        // adds 1 only when it is below ShowMax and its flag is set. For example, with ShowMax =
        // 10, an opened train 5 adds 1, train 13 adds 1 even if unopened, and an unlisted number
        // at or above 10 adds nothing.
        for(int i = 0; i < Define.SaveOrgMax; i++)
        {
            if( isNewTrain( i ) == true )
            {
                cnt++;
            }
            else if (i >= Define.ShowMax)
            {
                continue;
            }
            else
            {
                if (OpenTrainFlg.ChkFlg(i))
                {
                    cnt++;
                }
            }
        }
        return cnt;
    }

    //指定番号が使えるかをチェック
    public bool IsUseTrain( int no )
    {
        // Listed numbers report their use flag directly. Other numbers at or above ShowMax read as
        // unusable even if their flag is set.
        if( isNewTrain( no ) == true )
        {
            return UseTrainFlg.ChkFlg(no);
        }

        if (no >= Define.ShowMax)
        {
            return false;
        }

        //使える物で、開いている物
        return UseTrainFlg.ChkFlg(no);
    }

    //指定番号が開いているかのチェック
    public bool IsOpenTrain(int no)
    {
        // Follows the same rule as IsUseTrain, applied to the open flags.
        if (isNewTrain(no) == true)
        {
            return OpenTrainFlg.ChkFlg(no);
        }

        if (no >= Define.ShowMax)
        {
            return false;
        }

        //使える物で、開いている物
        return OpenTrainFlg.ChkFlg(no);
    }

    //使用の形式の開通
    public void UseTrain( Define.eOrg org )
    {
        //飛び飛びはそのまま処理に入る
        if( isNewTrain( (int)org ) == true )
        {
            // Using a train opens it first, so both flags are set together. Unlisted numbers at or
            // above ShowMax are ignored entirely.
            OpenTrain(org);
            UseTrainFlg.SetFlg((int)org, true);
            return;
        }

        if( (int)org >= Define.ShowMax )
        {
            return;
        }

        OpenTrain(org);
        UseTrainFlg.SetFlg((int)org, true);
    }

    //使用の形式の開通
    public void OpenTrain( Define.eOrg org )
    {
        //飛び飛びはそのまま処理に入る
        if( isNewTrain( (int)org ) == true )
        {
            OpenTrainFlg.SetFlg( (int)org , true);
            return;
        }

        // Unlisted numbers at or above ShowMax are dropped without any change, so OpenTrain cannot
        // unlock them.
        if( (int)org >= Define.ShowMax )
        {
            return;
        }

        OpenTrainFlg.SetFlg((int)org, true);

    }

    public void SetFullScreen(bool flg)
    {
        // Applied straight to the screen and not stored in OptionFlg.
        Screen.fullScreen = flg;
    }

    public void SetLightEffect(bool flg)
    {
        OptionFlg.SetFlg((uint)Define.eOption.LightEffect, flg);
        // Unlike the other option setters, this one also tells the game manager to refresh the
        // camera effect at once.
        SingletonMonoBehaviour<cGameMgr>.Instance.ChangeCamEffect();
    }

    public bool IsLightEffect()
    {
        return OptionFlg.ChkFlg((uint)Define.eOption.LightEffect);
    }

    public void SetRain(bool flg)
    {
        OptionFlg.SetFlg((uint)Define.eOption.Rain, flg);
    }

    public bool IsRain()
    {
        return OptionFlg.ChkFlg((uint)Define.eOption.Rain);
    }

    public void SetRef(bool flg)
    {
        OptionFlg.SetFlg((uint)Define.eOption.Ref, flg);
    }

    public bool IsRef()
    {
        return OptionFlg.ChkFlg((uint)Define.eOption.Ref);
    }

    //DPのMusic開放
    public void OpenLSMusic( bool flg = true )
    {
        // The music unlock setters default to true, so a bare call unlocks the music and passing
        // false locks it again.
        OptionFlg.SetFlg((uint)Define.eOption.LS_Music, flg);
    }

    public bool IsLSMusic()
    {
        return OptionFlg.ChkFlg((uint)Define.eOption.LS_Music);
    }

    public void OpenBSMusic(bool flg = true)
    {
        OptionFlg.SetFlg((uint)Define.eOption.BS_Music, flg);
    }

    public bool IsBSMusic()
    {
        return OptionFlg.ChkFlg((uint)Define.eOption.BS_Music);
    }
    public void OpenCSMusic(bool flg = true)
    {
        OptionFlg.SetFlg((uint)Define.eOption.CS_Music, flg);
    }
    public bool IsCSMusic()
    {
        return OptionFlg.ChkFlg((uint)Define.eOption.CS_Music);
    }
    public void OpenRSMusic(bool flg = true)
    {
        OptionFlg.SetFlg((uint)Define.eOption.RS_Music, flg);
    }
    public bool IsRSMusic()
    {
        return OptionFlg.ChkFlg((uint)Define.eOption.RS_Music);
    }

    //欧州電車の開通
    public void OpenEuro( bool flg = true )
    {
    }

    //SME421の開通
    public void OpenSme(bool flg = true)
    {
    }



    //オープニングの形式の順次表示の操作
    public void SetOpTrainRand(bool flg)
    {
        // Only stores the flag; readers check it through IsOpTrainRand.
        OptionFlg.SetFlg((uint)Define.eOption.OpTrainRand, flg);
    }

    public bool IsOpTrainRand()
    {
        return OptionFlg.ChkFlg((uint)Define.eOption.OpTrainRand);
    }

    //車窓モードのSoundの時の再生設定
    public void SetKQSound( bool flg )
    {
        OptionFlg.SetFlg( ( uint )Define.eOption.KQSound, flg );
    }

    public bool IsKQSound()
    {
        return OptionFlg.ChkFlg( ( uint )Define.eOption.KQSound );
    }

    //次に表示する駅数を設定するオプション
    public void SetTokyo( bool flg )
    {
        OptionFlg.SetFlg( ( uint )Define.eOption.CS_Tokyo, flg );
    }

    public bool IsTokyo()
    {
        return OptionFlg.ChkFlg( ( uint )Define.eOption.CS_Tokyo );
    }

    public void SetGNSound(bool flg)
    {
        OptionFlg.SetFlg((uint)Define.eOption.GN_Sound, flg);
    }

    public bool IsGNSound()
    {
        return OptionFlg.ChkFlg((uint)Define.eOption.GN_Sound);
    }
}
