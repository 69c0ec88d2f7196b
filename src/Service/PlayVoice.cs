/*
 * Plays payment sound cues on background threads unless the VoiceOfPayment setting is "0".
 * PlayWavFile plays one fixed clip for a bill status. PlaySoundWithMoney reshapes an amount into
 * text and plays a chain of wav clips from the Wav folder, one per character, spaced by
 * Thread.Sleep and optionally preceded by table clips. When AliPayPlayVoiceTwo is "1", amounts for
 * types 3 and 4 are spoken instead through PlaySoundWithMoneyTwo. Spoken text goes to DoSpeak,
 * which runs on a task and uses one lazily created SpeechSynthesizer kept in the static synth
 * field.
 */
using System;
using System.IO;
using System.Speech.Synthesis;
using System.Threading.Tasks;
using System.Threading;
using System.Text.RegularExpressions;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    public static class PlayVoice
    {
        /// <summary>
        /// Null until DoSpeak.DoVoice first runs, then reused by every later speech task.
        /// </summary>
        private static SpeechSynthesizer synth = null;

        /// <summary>
        /// 手动播放语音使用方法
        /// </summary>
        public static void PlayWavFile(PlayVoice.WeiZhiFuBillStatus PlayWavFlag)
        {
            // Only the exact value "0" mutes, so any other value lets playback go on.
            if (AppContext.CurrentSession.SysParainfo.VoiceOfPayment == "0")//关闭声音
            {
                return;
            }
            try
            {
                string path = "";
                // A status with no case leaves path empty, so wavFile names the Wav directory itself.
                // File.Exists returns false for a directory, so nothing plays.
                switch (PlayWavFlag)
                {
                    case WeiZhiFuBillStatus.PayOK:
                        path = "mp3/z_62.wav";
                        break;
                    case WeiZhiFuBillStatus.PayFail:
                        path = "mp3/z_59.wav";
                        break;
                    case WeiZhiFuBillStatus.RefundOK:
                        path = "mp3/tuikuanChengGong.wav";
                        break;
                    case WeiZhiFuBillStatus.RefundFail:
                        path = "mp3/tuikuanShiBai.wav";
                        break;
                }
                string wavFile = "";
                // A separator is added before path. For PayOK the checked file is BaseDirectory +
                // "Wav/mp3/z_62.wav".
                wavFile = AppDomain.CurrentDomain.BaseDirectory + "Wav/" + path;
                if (File.Exists(wavFile))
                {
                    // Playback starts on a background thread, so the caller returns at once and
                    // the thread does not keep the process alive at exit.
                    Thread thread = null; thread = new Thread(delegate ()
                    {
                        new System.Media.SoundPlayer(wavFile).Play();
                    });
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (Exception ex)
            {
                // Failures while building the path or starting the thread are logged and
                // swallowed.
                Diagnostics2.FileLogger.NotesToFile("播放音频出错：" + ex.Message);
            }
        }
        //语音播报
        /// <summary>
        /// 语音播报
        /// </summary>
        public static void PlaySoundWithMoney(int iWeiZhiFuType, decimal mplaytotal, string tableno = "")
        {
            if (AppContext.CurrentSession.SysParainfo.VoiceOfPayment == "0")//关闭声音
            {
                return;
            }
            // Only types 3 and 4 are announced, and any other type returns without sound.
            if (iWeiZhiFuType == 3 || iWeiZhiFuType == 4)
            {
                if (AppContext.CurrentSession.SysParainfo.AliPayPlayVoiceTwo == "1")
                {
                    // Amounts for types 3 and 4 go to the speech synthesizer on this path, and
                    // tableno is not used.
                    PlaySoundWithMoneyTwo(iWeiZhiFuType, mplaytotal);
                }
                else
                {
                    // The converter output is reshaped below so that each character can be looked
                    // up as a clip file named after it.
                    var amountText = new Service.NumberConvertHelper(mplaytotal).ToString();
                    string jiaoFenInfo = "";
                    string headInfo = "";
                    var dotIndex = amountText.IndexOf('.');
                    try
                    {
                        // The 点 and 元 form is built only when something follows the dot. Otherwise
                        // amountText keeps the converter's output.
                        if (dotIndex >= 0)
                        {
                            headInfo = amountText.Substring(0, dotIndex);
                            jiaoFenInfo = amountText.Substring(dotIndex + 1);
                            if (!string.IsNullOrWhiteSpace(jiaoFenInfo))
                            {
                                // The part before the dot is kept and 点 is added. Every 零 and
                                // full-width ０ is dropped from the part after the dot, and 元 is
                                // appended, so "A.零B" becomes "A点B元".
                                amountText = headInfo + "点" + jiaoFenInfo.Replace("零", "").Replace("０", "") + "元";
                            }
                        }
                        else
                        {
                            // Text with no dot that contains 零 gets a single leading 零 after all 零
                            // and ０ are stripped. Other text gets a leading full-width ０. Both
                            // forms end with 元.
                            if (amountText.IndexOf('零') >= 0)
                            {
                                amountText = "零" + amountText.Replace("零", "").Replace("０", "") + "元";
                            }
                            else
                            {
                                amountText = "０" + amountText.Replace("零", "") + "元";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure amountText keeps its last value and is still played.
                        Diagnostics2.FileLogger.NotesToFile("金额转换出错：" + ex.Message);
                    }
                    string wavFile = "";

                    // An empty amount skips the whole announcement, including the table clips.
                    if (amountText != "")
                    {
                        // The clips play in sequence on one background thread so the Sleep pauses
                        // do not block the caller, and each step rewrites the captured wavFile.
                        Thread thread = null; thread = new Thread(delegate ()
                        {
                            if (!string.IsNullOrWhiteSpace(tableno))
                            {
                                //先播报桌号支付
                                var tableLetters = Regex.Replace(tableno, @"\d+", "");
                                // Digits were removed from tableno, so only characters such as 壹
                                // are voiced. A table number made only of digits plays neither
                                // table clips nor zhuozi.wav.
                                if (!string.IsNullOrWhiteSpace(tableLetters))
                                {
                                    for (int i = 0; i < tableLetters.Length; i++)
                                    {
                                        // A character with no mapping gives an empty clip name, so
                                        // the checked path is Wav/.wav and the character is
                                        // skipped unless that file exists.
                                        string clipName = GetTableCharSound(tableLetters.Substring(i, 1));
                                        wavFile = AppDomain.CurrentDomain.BaseDirectory + "Wav/" + clipName + ".wav";

                                        if (File.Exists(wavFile))
                                        {
                                            try
                                            {
                                                new System.Media.SoundPlayer(wavFile).Play();
                                                // SoundPlayer.Play returns before the sound ends, so
                                                // the 400 ms pause gives each clip time to play
                                                // before the next starts.
                                                Thread.Sleep(400);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    wavFile = AppDomain.CurrentDomain.BaseDirectory + "Wav/zhuozi.wav";

                                    if (File.Exists(wavFile))
                                    {
                                        try
                                        {
                                            new System.Media.SoundPlayer(wavFile).Play();
                                            Thread.Sleep(1000);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }



                            //先播放支付宝微信
                            if (iWeiZhiFuType == 3)
                            {
                                // Type 3 plays fukuan.wav, and the else branch, reached only by
                                // type 4, plays shoukuan.wav.
                                wavFile = AppDomain.CurrentDomain.BaseDirectory + "Wav/fukuan.wav";
                            }
                            else
                            {
                                wavFile = AppDomain.CurrentDomain.BaseDirectory + "Wav/shoukuan.wav";
                            }
                            if (File.Exists(wavFile))
                            {
                                try
                                {
                                    new System.Media.SoundPlayer(wavFile).Play();
                                    // The longer 1600 ms pause lets this lead clip finish before
                                    // the amount characters start.
                                    Thread.Sleep(1600);
                                }
                                catch
                                {
                                }
                            }

                            for (int i = 0; i < amountText.Length; i++)
                            {
                                // Each character of amountText, including 点 and 元, is looked up as
                                // Wav/<character>.wav, and characters with no file are skipped
                                // silently.
                                wavFile = AppDomain.CurrentDomain.BaseDirectory + "Wav/" + amountText.Substring(i, 1) + ".wav";

                                if (File.Exists(wavFile))
                                {
                                    try
                                    {
                                        new System.Media.SoundPlayer(wavFile).Play();
                                        Thread.Sleep(400);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        });
                        thread.IsBackground = true;
                        thread.Start();
                    }
                }
            }
        }
        //取得桌码声音对照
        private static string GetTableCharSound(string tableChar)
        {
            // Maps one uppercase Chinese numeral to the digit that names its clip file, for
            // example 叁 to "3", and returns an empty string for anything else.
            switch (tableChar)
            {
                case "零": return "0";
                case "壹": return "1";
                case "贰": return "2";
                case "叁": return "3";
                case "肆": return "4";
                case "伍": return "5";
                case "陆": return "6";
                case "柒": return "7";
                case "捌": return "8";
                case "玖": return "9";
            }
            return "";
        }

        /// <summary>
        ///1.5版的语音播报
        /// </summary>
        public static void PlaySoundWithMoneyTwo(int iWeiZhiFuType, decimal mplaytotal)
        {
            DoSpeak speaker = new DoSpeak();
            string strVoice = "";
            if (iWeiZhiFuType == 3)
            {
                strVoice = "授权支付宝付款";
            }
            else if (iWeiZhiFuType == 4)
            {
                strVoice = "授权微信付款";
            }
            // The total uses the "C" currency format of the current culture, so its symbol and
            // decimals follow the machine settings. A type other than 3 or 4 leaves the lead words
            // empty.
            speaker.speechText = strVoice + "，" + "金额【" + mplaytotal.ToString("C") + "】元，" + "请输入您的支付密码";
            Task.Factory.StartNew(speaker.DoVoice);//启动异步中的方法DoVoice
        }

        /// <summary>
        /// 敏捷开发播放方法
        /// </summary>
        public static void Speak(string voice)
        {
            // Each call gets its own DoSpeak, so texts from several calls do not overwrite each
            // other, though all of them share one synthesizer.
            DoSpeak speaker = new DoSpeak();
            speaker.speechText = voice;
            Task.Factory.StartNew(speaker.DoVoice);//启动异步中的方法DoVoice
        }

        /// <summary>
        /// Holds one text for one task, and DoVoice reads speechText only when the task runs.
        /// </summary>
        private sealed class DoSpeak
        {
            public string speechText = "";
            public void DoVoice()
            {
                try
                {
                    // The synthesizer is set up once with the default voice and no gender
                    // preference, rate -1 (one step slower than the default 0) and full volume
                    // 100.
                    if (PlayVoice.synth == null)
                    {
                        PlayVoice.synth = new SpeechSynthesizer();
                        PlayVoice.synth.SelectVoiceByHints(VoiceGender.NotSet);
                        PlayVoice.synth.Rate = -1;
                        PlayVoice.synth.Volume = 100;
                    }
                    PlayVoice.synth.Speak(speechText); // 阻塞式方法会阻塞当前是线程,相应的还有非阻塞式方法
                }
                catch (Exception ex)
                {
                    // Errors are logged with the full exception text and not rethrown, so a
                    // failure loses only that announcement.
                    Diagnostics2.FileLogger.NotesToFile("新版语音播放出错：" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// PlayWavFile has a clip for each of these four values, and their numbers are set
        /// explicitly.
        /// </summary>
        public enum WeiZhiFuBillStatus
        {
            PayOK = 2,
            PayFail = 8,
            RefundOK = 11,
            RefundFail = 12,
        }
    }
}
