/*
 * Defines a fixed catalogue of ".qqby" file-name strings as public string constants and groups
 * some of them into static lists that other code can enumerate or search. Each constant's value is
 * its own identifier with ".qqby" appended, so audio_bgm holds "audio_bgm.qqby". Four list fields
 * reuse those constants: one for the video_ names, one for the spine_ names, one that starts
 * empty, and one that repeats the whole catalogue, so every video_ or spine_ name sits in two
 * lists at once. Nothing here loads, checks or changes files; it only supplies names, and its only
 * state is the static lists built on the type's first use.
 */
using System.Collections.Generic;
/// <summary>
/// Holds only const and static members, so callers reach everything through the type name, as in
/// AssetBundleConfig.main, and never need an instance. The compiler still supplies a public
/// parameterless constructor, but an instance carries no data of its own. Static field initializers
/// run once, before the first access to a static list, and because they read only compile-time
/// constants, their textual order cannot leave one list half-built while another reads it.
/// </summary>
public class AssetBundleConfig
{
    /// <summary>
    /// C# const strings are copied into every caller at compile time, so changing a value here
    /// reaches another assembly only after that assembly is rebuilt; within one build every use
    /// sees the same text. The two actor_ names are the only ones with that exact prefix, and
    /// "actor_actorbase.qqby" never equals "donghai_actor_actorbase.qqby"; only a suffix or
    /// substring test would link them.
    /// </summary>
    public const string actor_actorbase = "actor_actorbase.qqby";
    public const string actor_bulletbase = "actor_bulletbase.qqby";
    /// <summary>
    /// Nine audio_ names follow, from audio_bgm to audio_system, all lower case like every value in
    /// the class. List&lt;string&gt;.Contains and string equality compare ordinally and
    /// case-sensitively, so "Audio_BGM.qqby" would not be found in List_allAssetBundleNames even
    /// though it differs from a real entry only in case.
    /// </summary>
    public const string audio_bgm = "audio_bgm.qqby";
    public const string audio_bossin = "audio_bossin.qqby";
    public const string audio_bossskinin = "audio_bossskinin.qqby";
    public const string audio_dhgift = "audio_dhgift.qqby";
    public const string audio_effect = "audio_effect.qqby";
    public const string audio_gift = "audio_gift.qqby";
    public const string audio_shop = "audio_shop.qqby";
    public const string audio_superbossin = "audio_superbossin.qqby";
    public const string audio_system = "audio_system.qqby";
    public const string camera_gamecamera = "camera_gamecamera.qqby";
    /// <summary>
    /// Path.GetFileNameWithoutExtension("common.qqby") returns "common", the identifier text; the
    /// same round trip holds for every constant here, because each value is its identifier plus one
    /// extension and contains no directory part. The text "common" also begins the commonspine_,
    /// commonui_ and commonuiloader_ families, so StartsWith("common") matches far more than this
    /// one name, while equality matches only "common.qqby".
    /// </summary>
    public const string common = "common.qqby";
    /// <summary>
    /// Suffixes in the baywindow names are not uniform: two end in a bare digit (1, 2) and three in
    /// an underscore and a four-digit number. The numbers 1007 and 1009 recur in the limitedboss
    /// and limitedbossui names below. A _dy form appears only with 1007, in the baywindow and
    /// limitedbossui groups; limitedboss has 1007 and 1009 with no _dy form.
    /// </summary>
    public const string commonspine_baywindow1 = "commonspine_baywindow1.qqby";
    public const string commonspine_baywindow2 = "commonspine_baywindow2.qqby";
    public const string commonspine_baywindow_1007 = "commonspine_baywindow_1007.qqby";
    public const string commonspine_baywindow_1007_dy = "commonspine_baywindow_1007_dy.qqby";
    public const string commonspine_baywindow_1009 = "commonspine_baywindow_1009.qqby";
    /// <summary>
    /// Eleven names run from _0 to _10. Zero has no padding while 1 to 9 carry a leading zero, so a
    /// name built from an integer has to turn 0 into "commonspine_bepromoted_0.qqby", 3 into
    /// "commonspine_bepromoted_03.qqby" and 10 into "commonspine_bepromoted_10.qqby". Two-digit
    /// formatting for every value would give "_00" for zero, which no constant holds.
    /// </summary>
    public const string commonspine_bepromoted_0 = "commonspine_bepromoted_0.qqby";
    public const string commonspine_bepromoted_01 = "commonspine_bepromoted_01.qqby";
    public const string commonspine_bepromoted_02 = "commonspine_bepromoted_02.qqby";
    public const string commonspine_bepromoted_03 = "commonspine_bepromoted_03.qqby";
    public const string commonspine_bepromoted_04 = "commonspine_bepromoted_04.qqby";
    public const string commonspine_bepromoted_05 = "commonspine_bepromoted_05.qqby";
    public const string commonspine_bepromoted_06 = "commonspine_bepromoted_06.qqby";
    public const string commonspine_bepromoted_07 = "commonspine_bepromoted_07.qqby";
    public const string commonspine_bepromoted_08 = "commonspine_bepromoted_08.qqby";
    public const string commonspine_bepromoted_09 = "commonspine_bepromoted_09.qqby";
    public const string commonspine_bepromoted_10 = "commonspine_bepromoted_10.qqby";
    /// <summary>
    /// Eight names share the _liwu ending with different words before it. They are scattered
    /// through the declarations by alphabetical position rather than kept together, so collecting
    /// the whole set takes a test on the "_liwu.qqby" ending, not a contiguous slice of
    /// List_allAssetBundleNames.
    /// </summary>
    public const string commonspine_bigo_liwu = "commonspine_bigo_liwu.qqby";
    public const string commonspine_bzhan_liwu = "commonspine_bzhan_liwu.qqby";
    /// <summary>
    /// dv01 to dv05 use two-digit numbers while dvzb has none; formatting 1 to 5 with two digits
    /// reaches exactly the five numbered names, for example 4 gives "commonspine_dv04.qqby", and
    /// dvzb can only be referenced by name.
    /// </summary>
    public const string commonspine_dv01 = "commonspine_dv01.qqby";
    public const string commonspine_dv02 = "commonspine_dv02.qqby";
    public const string commonspine_dv03 = "commonspine_dv03.qqby";
    public const string commonspine_dv04 = "commonspine_dv04.qqby";
    public const string commonspine_dv05 = "commonspine_dv05.qqby";
    public const string commonspine_dvzb = "commonspine_dvzb.qqby";
    public const string commonspine_dy_liwu = "commonspine_dy_liwu.qqby";
    /// <summary>
    /// hd_wz_lg extends hd_wz with a suffix, while lg_xzdl_wz further down extends xzdl_wz with a
    /// prefix. StartsWith("commonspine_hd_wz") is true for both hd values, so a prefix test cannot
    /// tell the base name from its longer variant; only whole-string comparison separates them.
    /// </summary>
    public const string commonspine_hd_wz = "commonspine_hd_wz.qqby";
    public const string commonspine_hd_wz_lg = "commonspine_hd_wz_lg.qqby";
    /// <summary>
    /// Ten img__ names (with a double underscore) pair a four-digit part with an h part. The h part
    /// runs from 1 to 10 once each, but the four-digit part does not follow it: 0004 goes with h3,
    /// h4 and h6, and 0000 goes with h10. No single number yields a value; for h4 the full string
    /// is "commonspine_img__0004_h4.qqby", and any mapping from h to a name must copy each pair as
    /// written.
    /// </summary>
    public const string commonspine_img__0000_h10 = "commonspine_img__0000_h10.qqby";
    public const string commonspine_img__0001_h9 = "commonspine_img__0001_h9.qqby";
    public const string commonspine_img__0002_h8 = "commonspine_img__0002_h8.qqby";
    public const string commonspine_img__0003_h7 = "commonspine_img__0003_h7.qqby";
    public const string commonspine_img__0004_h3 = "commonspine_img__0004_h3.qqby";
    public const string commonspine_img__0004_h4 = "commonspine_img__0004_h4.qqby";
    public const string commonspine_img__0004_h6 = "commonspine_img__0004_h6.qqby";
    public const string commonspine_img__0005_h5 = "commonspine_img__0005_h5.qqby";
    public const string commonspine_img__0008_h2 = "commonspine_img__0008_h2.qqby";
    public const string commonspine_img__0009_h1 = "commonspine_img__0009_h1.qqby";
    /// <summary>
    /// kbls4_1 to kbls4_4 use unpadded single digits, unlike the two-digit dv and mrt groups, so
    /// the same index formatted the same way does not fit every group: 2 gives "_2" here but must
    /// be "02" for dv.
    /// </summary>
    public const string commonspine_kbls4_1 = "commonspine_kbls4_1.qqby";
    public const string commonspine_kbls4_2 = "commonspine_kbls4_2.qqby";
    public const string commonspine_kbls4_3 = "commonspine_kbls4_3.qqby";
    public const string commonspine_kbls4_4 = "commonspine_kbls4_4.qqby";
    public const string commonspine_ks_liwu = "commonspine_ks_liwu.qqby";
    public const string commonspine_lg_xzdl_wz = "commonspine_lg_xzdl_wz.qqby";
    /// <summary>
    /// limitedboss and limitedbossui each exist for 1007 and 1009. Because
    /// "commonspine_limitedboss" is a prefix of "commonspine_limitedbossui",
    /// StartsWith("commonspine_limitedboss") also picks up the three ui names, and only a test on
    /// the full string keeps the two groups apart.
    /// </summary>
    public const string commonspine_limitedboss_1007 = "commonspine_limitedboss_1007.qqby";
    public const string commonspine_limitedboss_1009 = "commonspine_limitedboss_1009.qqby";
    public const string commonspine_limitedbossui_1007 = "commonspine_limitedbossui_1007.qqby";
    public const string commonspine_limitedbossui_1007_dy = "commonspine_limitedbossui_1007_dy.qqby";
    public const string commonspine_limitedbossui_1009 = "commonspine_limitedbossui_1009.qqby";
    /// <summary>
    /// loginbg and logintitle share the letters "login" with the bare login constant,
    /// dhvideo_dh_logincover and donghaiui_loginpanelui. An exact comparison keeps "login.qqby"
    /// apart from the rest, while a Contains("login") test on the values matches all five
    /// constants.
    /// </summary>
    public const string commonspine_loginbg = "commonspine_loginbg.qqby";
    public const string commonspine_logintitle = "commonspine_logintitle.qqby";
    /// <summary>
    /// Eight commonspine_map_ names follow; the spine_map_ family further down has twelve names of
    /// its own. The endings bq, qianjing and tianting occur in both families, so the prefix alone
    /// decides the entry: "commonspine_map_bq.qqby" and "spine_map_bq.qqby" are different strings,
    /// and only the second is in List_SpineBundleName.
    /// </summary>
    public const string commonspine_map_bg = "commonspine_map_bg.qqby";
    public const string commonspine_map_bq = "commonspine_map_bq.qqby";
    public const string commonspine_map_difu = "commonspine_map_difu.qqby";
    public const string commonspine_map_hgs = "commonspine_map_hgs.qqby";
    public const string commonspine_map_lg = "commonspine_map_lg.qqby";
    public const string commonspine_map_qianjing = "commonspine_map_qianjing.qqby";
    public const string commonspine_map_tianting = "commonspine_map_tianting.qqby";
    public const string commonspine_map_xlys = "commonspine_map_xlys.qqby";
    public const string commonspine_momo_liwu = "commonspine_momo_liwu.qqby";
    /// <summary>
    /// mrt_01 to mrt_05 pad to two digits, while no1_tx to no5_tx that follow put an unpadded digit
    /// inside the name before _tx. Both groups have five members, so index 1 maps to
    /// "commonspine_mrt_01.qqby" in one and "commonspine_no1_tx.qqby" in the other. spine_map_mrt
    /// further down shares the mrt text but carries no number.
    /// </summary>
    public const string commonspine_mrt_01 = "commonspine_mrt_01.qqby";
    public const string commonspine_mrt_02 = "commonspine_mrt_02.qqby";
    public const string commonspine_mrt_03 = "commonspine_mrt_03.qqby";
    public const string commonspine_mrt_04 = "commonspine_mrt_04.qqby";
    public const string commonspine_mrt_05 = "commonspine_mrt_05.qqby";
    public const string commonspine_no1_tx = "commonspine_no1_tx.qqby";
    public const string commonspine_no2_tx = "commonspine_no2_tx.qqby";
    public const string commonspine_no3_tx = "commonspine_no3_tx.qqby";
    public const string commonspine_no4_tx = "commonspine_no4_tx.qqby";
    public const string commonspine_no5_tx = "commonspine_no5_tx.qqby";
    /// <summary>
    /// Nine names in three sets of three (wjhf, wjtxk, zbtxk), each numbered 01 to 03 with no
    /// separator before the number. wjtxk and zbtxk differ only in their first two letters, so set
    /// zbtxk with number 2 spells "commonspine_qjsdzbtxk02.qqby", and one wrong letter lands on the
    /// other set.
    /// </summary>
    public const string commonspine_qjsdwjhf01 = "commonspine_qjsdwjhf01.qqby";
    public const string commonspine_qjsdwjhf02 = "commonspine_qjsdwjhf02.qqby";
    public const string commonspine_qjsdwjhf03 = "commonspine_qjsdwjhf03.qqby";
    public const string commonspine_qjsdwjtxk01 = "commonspine_qjsdwjtxk01.qqby";
    public const string commonspine_qjsdwjtxk02 = "commonspine_qjsdwjtxk02.qqby";
    public const string commonspine_qjsdwjtxk03 = "commonspine_qjsdwjtxk03.qqby";
    public const string commonspine_qjsdzbtxk01 = "commonspine_qjsdzbtxk01.qqby";
    public const string commonspine_qjsdzbtxk02 = "commonspine_qjsdzbtxk02.qqby";
    public const string commonspine_qjsdzbtxk03 = "commonspine_qjsdzbtxk03.qqby";
    public const string commonspine_qykg_liwu = "commonspine_qykg_liwu.qqby";
    /// <summary>
    /// s5_z runs from 1 to 4 while s_z runs from 1 to 3, so the two groups are not parallel:
    /// "commonspine_s5_z4.qqby" is a constant, but "commonspine_s_z4.qqby" is not.
    /// </summary>
    public const string commonspine_s5_z1 = "commonspine_s5_z1.qqby";
    public const string commonspine_s5_z2 = "commonspine_s5_z2.qqby";
    public const string commonspine_s5_z3 = "commonspine_s5_z3.qqby";
    public const string commonspine_s5_z4 = "commonspine_s5_z4.qqby";
    public const string commonspine_s_z1 = "commonspine_s_z1.qqby";
    public const string commonspine_s_z2 = "commonspine_s_z2.qqby";
    public const string commonspine_s_z3 = "commonspine_s_z3.qqby";
    /// <summary>
    /// Nine names numbered 0 to 8 without padding, so valid numbers are 0 through 8;
    /// "commonspine_shouhupp_9.qqby" is not among the constants and would not be found by Contains
    /// in any list here.
    /// </summary>
    public const string commonspine_shouhupp_0 = "commonspine_shouhupp_0.qqby";
    public const string commonspine_shouhupp_1 = "commonspine_shouhupp_1.qqby";
    public const string commonspine_shouhupp_2 = "commonspine_shouhupp_2.qqby";
    public const string commonspine_shouhupp_3 = "commonspine_shouhupp_3.qqby";
    public const string commonspine_shouhupp_4 = "commonspine_shouhupp_4.qqby";
    public const string commonspine_shouhupp_5 = "commonspine_shouhupp_5.qqby";
    public const string commonspine_shouhupp_6 = "commonspine_shouhupp_6.qqby";
    public const string commonspine_shouhupp_7 = "commonspine_shouhupp_7.qqby";
    public const string commonspine_shouhupp_8 = "commonspine_shouhupp_8.qqby";
    public const string commonspine_sph_liwu = "commonspine_sph_liwu.qqby";
    public const string commonspine_star01 = "commonspine_star01.qqby";
    public const string commonspine_star02 = "commonspine_star02.qqby";
    /// <summary>
    /// super_ui_3 and ui_3 both end in "ui_3.qqby", so EndsWith("ui_3.qqby") matches both values,
    /// while equality tells them apart; ui_jingjisai shares only the "ui_" part with them.
    /// </summary>
    public const string commonspine_super_ui_3 = "commonspine_super_ui_3.qqby";
    public const string commonspine_tk_liwu = "commonspine_tk_liwu.qqby";
    /// <summary>
    /// Each of these three names extends the one before it: denglong, denglong_glow,
    /// denglong_glow01. A shorter string that is a prefix of a longer one sorts first in ordinal
    /// comparison, which matches the order used here, but StartsWith on the shortest identifier
    /// matches all three.
    /// </summary>
    public const string commonspine_ttsd_denglong = "commonspine_ttsd_denglong.qqby";
    public const string commonspine_ttsd_denglong_glow = "commonspine_ttsd_denglong_glow.qqby";
    public const string commonspine_ttsd_denglong_glow01 = "commonspine_ttsd_denglong_glow01.qqby";
    public const string commonspine_ui_3 = "commonspine_ui_3.qqby";
    public const string commonspine_ui_jingjisai = "commonspine_ui_jingjisai.qqby";
    /// <summary>
    /// xinchunhead1 to 5 start at 1, while the zhead names that follow start at 0; both are
    /// unpadded, so the same number sits at different positions: xinchunhead3 is the third
    /// xinchunhead name, but zhead3 is the fourth zhead name.
    /// </summary>
    public const string commonspine_xinchunhead1 = "commonspine_xinchunhead1.qqby";
    public const string commonspine_xinchunhead2 = "commonspine_xinchunhead2.qqby";
    public const string commonspine_xinchunhead3 = "commonspine_xinchunhead3.qqby";
    public const string commonspine_xinchunhead4 = "commonspine_xinchunhead4.qqby";
    public const string commonspine_xinchunhead5 = "commonspine_xinchunhead5.qqby";
    public const string commonspine_xzdl_wz = "commonspine_xzdl_wz.qqby";
    /// <summary>
    /// Twelve names, zhead0 to zhead11, unpadded and declared in numeric order. An ordinal sort
    /// would instead place zhead10 and zhead11 right after zhead1, because "zhead1" is a prefix of
    /// both, so sorting any of the lists would move these entries and change their indices.
    /// </summary>
    public const string commonspine_zhead0 = "commonspine_zhead0.qqby";
    public const string commonspine_zhead1 = "commonspine_zhead1.qqby";
    public const string commonspine_zhead2 = "commonspine_zhead2.qqby";
    public const string commonspine_zhead3 = "commonspine_zhead3.qqby";
    public const string commonspine_zhead4 = "commonspine_zhead4.qqby";
    public const string commonspine_zhead5 = "commonspine_zhead5.qqby";
    public const string commonspine_zhead6 = "commonspine_zhead6.qqby";
    public const string commonspine_zhead7 = "commonspine_zhead7.qqby";
    public const string commonspine_zhead8 = "commonspine_zhead8.qqby";
    public const string commonspine_zhead9 = "commonspine_zhead9.qqby";
    public const string commonspine_zhead10 = "commonspine_zhead10.qqby";
    public const string commonspine_zhead11 = "commonspine_zhead11.qqby";
    /// <summary>
    /// commonui_ has two names and commonuiloader_ seven. Both intimacy and common occur after
    /// either prefix (commonui_intimacy, commonuiloader_intimacy, commonui_common,
    /// commonuiloader_common), so the text after the prefix does not identify a file without the
    /// prefix.
    /// </summary>
    public const string commonui_common = "commonui_common.qqby";
    public const string commonui_intimacy = "commonui_intimacy.qqby";
    public const string commonuiloader_common = "commonuiloader_common.qqby";
    public const string commonuiloader_gamerheadwin = "commonuiloader_gamerheadwin.qqby";
    public const string commonuiloader_gamerskingoods = "commonuiloader_gamerskingoods.qqby";
    public const string commonuiloader_intimacy = "commonuiloader_intimacy.qqby";
    public const string commonuiloader_regionhead = "commonuiloader_regionhead.qqby";
    public const string commonuiloader_regionicon = "commonuiloader_regionicon.qqby";
    public const string commonuiloader_sceneloadpanel = "commonuiloader_sceneloadpanel.qqby";
    /// <summary>
    /// data_config and data_language are the only data_ names. Like every value in the class, they
    /// hold no directory separators, so whatever reads them must supply the folder the file lives
    /// in.
    /// </summary>
    public const string data_config = "data_config.qqby";
    public const string data_language = "data_language.qqby";
    /// <summary>
    /// Six dhvideo_ names. Their text contains "video", but they are not in List_VideoBundleName,
    /// whose membership is exact string equality. dhvideo_settle_win and video_settle_win, and
    /// dhvideo_start_1 to _3 and video_start_1 to _3, differ only in the leading "dh", so dropping
    /// that letter pair from one value yields another real constant.
    /// </summary>
    public const string dhvideo_dh_logincover = "dhvideo_dh_logincover.qqby";
    public const string dhvideo_dystart_1 = "dhvideo_dystart_1.qqby";
    public const string dhvideo_settle_win = "dhvideo_settle_win.qqby";
    public const string dhvideo_start_1 = "dhvideo_start_1.qqby";
    public const string dhvideo_start_2 = "dhvideo_start_2.qqby";
    public const string dhvideo_start_3 = "dhvideo_start_3.qqby";
    /// <summary>
    /// donghai_actor_actorbase is followed by 24 blue and 24 red names in the same five-digit
    /// layout, where blue numbers start with 2 and red with 1 (or 4 and 3 for the single outliers).
    /// Changing that first digit maps one colour onto the other: red_10701 pairs with blue_20701,
    /// and red_30101 pairs with blue_40101.
    /// </summary>
    public const string donghai_actor_actorbase = "donghai_actor_actorbase.qqby";
    public const string donghai_actor_blue_20101 = "donghai_actor_blue_20101.qqby";
    public const string donghai_actor_blue_20102 = "donghai_actor_blue_20102.qqby";
    public const string donghai_actor_blue_20103 = "donghai_actor_blue_20103.qqby";
    public const string donghai_actor_blue_20104 = "donghai_actor_blue_20104.qqby";
    public const string donghai_actor_blue_20105 = "donghai_actor_blue_20105.qqby";
    public const string donghai_actor_blue_20106 = "donghai_actor_blue_20106.qqby";
    public const string donghai_actor_blue_20107 = "donghai_actor_blue_20107.qqby";
    public const string donghai_actor_blue_20108 = "donghai_actor_blue_20108.qqby";
    public const string donghai_actor_blue_20109 = "donghai_actor_blue_20109.qqby";
    public const string donghai_actor_blue_20110 = "donghai_actor_blue_20110.qqby";
    public const string donghai_actor_blue_20111 = "donghai_actor_blue_20111.qqby";
    public const string donghai_actor_blue_20301 = "donghai_actor_blue_20301.qqby";
    public const string donghai_actor_blue_20302 = "donghai_actor_blue_20302.qqby";
    public const string donghai_actor_blue_20401 = "donghai_actor_blue_20401.qqby";
    public const string donghai_actor_blue_20402 = "donghai_actor_blue_20402.qqby";
    public const string donghai_actor_blue_20501 = "donghai_actor_blue_20501.qqby";
    public const string donghai_actor_blue_20502 = "donghai_actor_blue_20502.qqby";
    public const string donghai_actor_blue_20601 = "donghai_actor_blue_20601.qqby";
    public const string donghai_actor_blue_20602 = "donghai_actor_blue_20602.qqby";
    public const string donghai_actor_blue_20701 = "donghai_actor_blue_20701.qqby";
    public const string donghai_actor_blue_20702 = "donghai_actor_blue_20702.qqby";
    public const string donghai_actor_blue_20801 = "donghai_actor_blue_20801.qqby";
    public const string donghai_actor_blue_20802 = "donghai_actor_blue_20802.qqby";
    public const string donghai_actor_blue_40101 = "donghai_actor_blue_40101.qqby";
    /// <summary>
    /// The red set mirrors the blue one entry for entry: 10101 to 10111 (eleven), then 10301 to
    /// 10802 as xx01 and xx02 for 3 through 8 (twelve), then 30101. The number 10201 and its blue
    /// twin 20201 have no donghai_actor_ name, though they occur in donghaispine_ and spine_ names,
    /// so an id present in one family need not have a name in another.
    /// </summary>
    public const string donghai_actor_red_10101 = "donghai_actor_red_10101.qqby";
    public const string donghai_actor_red_10102 = "donghai_actor_red_10102.qqby";
    public const string donghai_actor_red_10103 = "donghai_actor_red_10103.qqby";
    public const string donghai_actor_red_10104 = "donghai_actor_red_10104.qqby";
    public const string donghai_actor_red_10105 = "donghai_actor_red_10105.qqby";
    public const string donghai_actor_red_10106 = "donghai_actor_red_10106.qqby";
    public const string donghai_actor_red_10107 = "donghai_actor_red_10107.qqby";
    public const string donghai_actor_red_10108 = "donghai_actor_red_10108.qqby";
    public const string donghai_actor_red_10109 = "donghai_actor_red_10109.qqby";
    public const string donghai_actor_red_10110 = "donghai_actor_red_10110.qqby";
    public const string donghai_actor_red_10111 = "donghai_actor_red_10111.qqby";
    public const string donghai_actor_red_10301 = "donghai_actor_red_10301.qqby";
    public const string donghai_actor_red_10302 = "donghai_actor_red_10302.qqby";
    public const string donghai_actor_red_10401 = "donghai_actor_red_10401.qqby";
    public const string donghai_actor_red_10402 = "donghai_actor_red_10402.qqby";
    public const string donghai_actor_red_10501 = "donghai_actor_red_10501.qqby";
    public const string donghai_actor_red_10502 = "donghai_actor_red_10502.qqby";
    public const string donghai_actor_red_10601 = "donghai_actor_red_10601.qqby";
    public const string donghai_actor_red_10602 = "donghai_actor_red_10602.qqby";
    public const string donghai_actor_red_10701 = "donghai_actor_red_10701.qqby";
    public const string donghai_actor_red_10702 = "donghai_actor_red_10702.qqby";
    public const string donghai_actor_red_10801 = "donghai_actor_red_10801.qqby";
    public const string donghai_actor_red_10802 = "donghai_actor_red_10802.qqby";
    public const string donghai_actor_red_30101 = "donghai_actor_red_30101.qqby";
    /// <summary>
    /// donghaieffect_ blue has 20101 plus 20301 to 20802, thirteen names, and red has the matching
    /// thirteen. Unlike donghai_actor_, no effect name exists for 20102 to 20111 or 10102 to 10111;
    /// "donghaieffect_blue_20105.qqby", for example, is not among the constants.
    /// </summary>
    public const string donghaieffect_blue_20101 = "donghaieffect_blue_20101.qqby";
    public const string donghaieffect_blue_20301 = "donghaieffect_blue_20301.qqby";
    public const string donghaieffect_blue_20302 = "donghaieffect_blue_20302.qqby";
    public const string donghaieffect_blue_20401 = "donghaieffect_blue_20401.qqby";
    public const string donghaieffect_blue_20402 = "donghaieffect_blue_20402.qqby";
    public const string donghaieffect_blue_20501 = "donghaieffect_blue_20501.qqby";
    public const string donghaieffect_blue_20502 = "donghaieffect_blue_20502.qqby";
    public const string donghaieffect_blue_20601 = "donghaieffect_blue_20601.qqby";
    public const string donghaieffect_blue_20602 = "donghaieffect_blue_20602.qqby";
    public const string donghaieffect_blue_20701 = "donghaieffect_blue_20701.qqby";
    public const string donghaieffect_blue_20702 = "donghaieffect_blue_20702.qqby";
    public const string donghaieffect_blue_20801 = "donghaieffect_blue_20801.qqby";
    public const string donghaieffect_blue_20802 = "donghaieffect_blue_20802.qqby";
    /// <summary>
    /// Four unnumbered donghaieffect_ names sit between the blue and red runs only because common,
    /// donghai_ui, lg_scene_effects and longwang sort between "blue" and "red"; they belong to
    /// neither colour, so a range taken by position from blue to red would include them.
    /// </summary>
    public const string donghaieffect_common = "donghaieffect_common.qqby";
    public const string donghaieffect_donghai_ui = "donghaieffect_donghai_ui.qqby";
    public const string donghaieffect_lg_scene_effects = "donghaieffect_lg_scene_effects.qqby";
    public const string donghaieffect_longwang = "donghaieffect_longwang.qqby";
    public const string donghaieffect_red_10101 = "donghaieffect_red_10101.qqby";
    public const string donghaieffect_red_10301 = "donghaieffect_red_10301.qqby";
    public const string donghaieffect_red_10401 = "donghaieffect_red_10401.qqby";
    public const string donghaieffect_red_10402 = "donghaieffect_red_10402.qqby";
    public const string donghaieffect_red_10501 = "donghaieffect_red_10501.qqby";
    public const string donghaieffect_red_10502 = "donghaieffect_red_10502.qqby";
    public const string donghaieffect_red_10601 = "donghaieffect_red_10601.qqby";
    public const string donghaieffect_red_10602 = "donghaieffect_red_10602.qqby";
    public const string donghaieffect_red_10701 = "donghaieffect_red_10701.qqby";
    public const string donghaieffect_red_10702 = "donghaieffect_red_10702.qqby";
    public const string donghaieffect_red_10801 = "donghaieffect_red_10801.qqby";
    public const string donghaieffect_red_10802 = "donghaieffect_red_10802.qqby";
    /// <summary>
    /// donghairole_ has three names; scene appears both as donghairole_scene and
    /// donghaiscene_scene, and longgong appears inside donghairole_sunwukong_longgong as well as
    /// two donghaiscene_ names, so matching on the text after the prefix alone is ambiguous.
    /// </summary>
    public const string donghairole_longwang = "donghairole_longwang.qqby";
    public const string donghairole_scene = "donghairole_scene.qqby";
    public const string donghairole_sunwukong_longgong = "donghairole_sunwukong_longgong.qqby";
    /// <summary>
    /// donghaiscene_longgong is a prefix of donghaiscene_longgongscene; StartsWith on the shorter
    /// identifier matches both values, while the full values differ because ".qqby" follows
    /// "longgong" in one and "scene" in the other.
    /// </summary>
    public const string donghaiscene_donghaidriver = "donghaiscene_donghaidriver.qqby";
    public const string donghaiscene_jingubang = "donghaiscene_jingubang.qqby";
    public const string donghaiscene_longgong = "donghaiscene_longgong.qqby";
    public const string donghaiscene_longgongscene = "donghaiscene_longgongscene.qqby";
    public const string donghaiscene_map = "donghaiscene_map.qqby";
    public const string donghaiscene_scene = "donghaiscene_scene.qqby";
    public const string donghaiscene_volumefog = "donghaiscene_volumefog.qqby";
    /// <summary>
    /// donghaispine_10201_in and donghaispine_20201_in carry no colour word, while the per-id names
    /// below insert blue or red and end in _in_spine rather than _in. The same id 20301 is spelled
    /// "donghaispine_blue_20301_in_spine.qqby" here but "spine_blue_20301_in.qqby" in the spine_
    /// family, so one cannot be produced from the other by swapping the prefix.
    /// </summary>
    public const string donghaispine_10201_in = "donghaispine_10201_in.qqby";
    public const string donghaispine_20201_in = "donghaispine_20201_in.qqby";
    public const string donghaispine_blue_20101_in_spine = "donghaispine_blue_20101_in_spine.qqby";
    public const string donghaispine_blue_20301_in_spine = "donghaispine_blue_20301_in_spine.qqby";
    public const string donghaispine_blue_20302_in_spine = "donghaispine_blue_20302_in_spine.qqby";
    public const string donghaispine_blue_20401_in_spine = "donghaispine_blue_20401_in_spine.qqby";
    public const string donghaispine_blue_20402_in_spine = "donghaispine_blue_20402_in_spine.qqby";
    public const string donghaispine_blue_20501_in_spine = "donghaispine_blue_20501_in_spine.qqby";
    public const string donghaispine_blue_20502_in_spine = "donghaispine_blue_20502_in_spine.qqby";
    public const string donghaispine_blue_20601_in_spine = "donghaispine_blue_20601_in_spine.qqby";
    public const string donghaispine_blue_20602_in_spine = "donghaispine_blue_20602_in_spine.qqby";
    public const string donghaispine_blue_20701_in_spine = "donghaispine_blue_20701_in_spine.qqby";
    public const string donghaispine_blue_20702_in_spine = "donghaispine_blue_20702_in_spine.qqby";
    public const string donghaispine_blue_20801_in_spine = "donghaispine_blue_20801_in_spine.qqby";
    public const string donghaispine_blue_20802_in_spine = "donghaispine_blue_20802_in_spine.qqby";
    /// <summary>
    /// blue_dalao_1 to _5 and blue_lastweek_dalao_1 to _5 are two parallel five-name runs, and red
    /// repeats both. Numbers are unpadded and start at 1, so 0 has no name; 3 in the red lastweek
    /// run gives "donghaispine_red_lastweek_dalao_3.qqby".
    /// </summary>
    public const string donghaispine_blue_dalao_1 = "donghaispine_blue_dalao_1.qqby";
    public const string donghaispine_blue_dalao_2 = "donghaispine_blue_dalao_2.qqby";
    public const string donghaispine_blue_dalao_3 = "donghaispine_blue_dalao_3.qqby";
    public const string donghaispine_blue_dalao_4 = "donghaispine_blue_dalao_4.qqby";
    public const string donghaispine_blue_dalao_5 = "donghaispine_blue_dalao_5.qqby";
    public const string donghaispine_blue_lastweek_dalao_1 = "donghaispine_blue_lastweek_dalao_1.qqby";
    public const string donghaispine_blue_lastweek_dalao_2 = "donghaispine_blue_lastweek_dalao_2.qqby";
    public const string donghaispine_blue_lastweek_dalao_3 = "donghaispine_blue_lastweek_dalao_3.qqby";
    public const string donghaispine_blue_lastweek_dalao_4 = "donghaispine_blue_lastweek_dalao_4.qqby";
    public const string donghaispine_blue_lastweek_dalao_5 = "donghaispine_blue_lastweek_dalao_5.qqby";
    /// <summary>
    /// counterattack2 and dh_barragetalk have spine_ counterparts, spine_counterattack and
    /// spine_barragetalk, whose names differ by more than the prefix: one drops a trailing 2 and
    /// the other drops "dh_" before the base word, so neither pair is linked by replacing the
    /// prefix.
    /// </summary>
    public const string donghaispine_counterattack2 = "donghaispine_counterattack2.qqby";
    public const string donghaispine_dh_barragetalk = "donghaispine_dh_barragetalk.qqby";
    /// <summary>
    /// Nine names, dt_lg_01 to dt_lg_09, padded to two digits. With single-digit numbers only, the
    /// padding does not change their order, but it is part of the value: 5 is
    /// "donghaispine_dt_lg_05.qqby", not "_5".
    /// </summary>
    public const string donghaispine_dt_lg_01 = "donghaispine_dt_lg_01.qqby";
    public const string donghaispine_dt_lg_02 = "donghaispine_dt_lg_02.qqby";
    public const string donghaispine_dt_lg_03 = "donghaispine_dt_lg_03.qqby";
    public const string donghaispine_dt_lg_04 = "donghaispine_dt_lg_04.qqby";
    public const string donghaispine_dt_lg_05 = "donghaispine_dt_lg_05.qqby";
    public const string donghaispine_dt_lg_06 = "donghaispine_dt_lg_06.qqby";
    public const string donghaispine_dt_lg_07 = "donghaispine_dt_lg_07.qqby";
    public const string donghaispine_dt_lg_08 = "donghaispine_dt_lg_08.qqby";
    public const string donghaispine_dt_lg_09 = "donghaispine_dt_lg_09.qqby";
    public const string donghaispine_gift_wz = "donghaispine_gift_wz.qqby";
    public const string donghaispine_huoyan_ui = "donghaispine_huoyan_ui.qqby";
    /// <summary>
    /// jindutiao and jindutiao_ui1 share a stem; no jindutiao_ui0 or jindutiao_ui2 is declared, so
    /// ui1 is the only numbered form of this stem.
    /// </summary>
    public const string donghaispine_jindutiao = "donghaispine_jindutiao.qqby";
    public const string donghaispine_jindutiao_ui1 = "donghaispine_jindutiao_ui1.qqby";
    public const string donghaispine_jinjie_ui = "donghaispine_jinjie_ui.qqby";
    public const string donghaispine_lgmap_dalao = "donghaispine_lgmap_dalao.qqby";
    /// <summary>
    /// The red _in_spine names mirror the blue ones: 10101 plus 10301 to 10802, thirteen in all,
    /// each matching a blue 2xxxx entry after the first digit is changed from 1 to 2.
    /// </summary>
    public const string donghaispine_red_10101_in_spine = "donghaispine_red_10101_in_spine.qqby";
    public const string donghaispine_red_10301_in_spine = "donghaispine_red_10301_in_spine.qqby";
    public const string donghaispine_red_10302_in_spine = "donghaispine_red_10302_in_spine.qqby";
    public const string donghaispine_red_10401_in_spine = "donghaispine_red_10401_in_spine.qqby";
    public const string donghaispine_red_10402_in_spine = "donghaispine_red_10402_in_spine.qqby";
    public const string donghaispine_red_10501_in_spine = "donghaispine_red_10501_in_spine.qqby";
    public const string donghaispine_red_10502_in_spine = "donghaispine_red_10502_in_spine.qqby";
    public const string donghaispine_red_10601_in_spine = "donghaispine_red_10601_in_spine.qqby";
    public const string donghaispine_red_10602_in_spine = "donghaispine_red_10602_in_spine.qqby";
    public const string donghaispine_red_10701_in_spine = "donghaispine_red_10701_in_spine.qqby";
    public const string donghaispine_red_10702_in_spine = "donghaispine_red_10702_in_spine.qqby";
    public const string donghaispine_red_10801_in_spine = "donghaispine_red_10801_in_spine.qqby";
    public const string donghaispine_red_10802_in_spine = "donghaispine_red_10802_in_spine.qqby";
    public const string donghaispine_red_dalao_1 = "donghaispine_red_dalao_1.qqby";
    public const string donghaispine_red_dalao_2 = "donghaispine_red_dalao_2.qqby";
    public const string donghaispine_red_dalao_3 = "donghaispine_red_dalao_3.qqby";
    public const string donghaispine_red_dalao_4 = "donghaispine_red_dalao_4.qqby";
    public const string donghaispine_red_dalao_5 = "donghaispine_red_dalao_5.qqby";
    public const string donghaispine_red_lastweek_dalao_1 = "donghaispine_red_lastweek_dalao_1.qqby";
    public const string donghaispine_red_lastweek_dalao_2 = "donghaispine_red_lastweek_dalao_2.qqby";
    public const string donghaispine_red_lastweek_dalao_3 = "donghaispine_red_lastweek_dalao_3.qqby";
    public const string donghaispine_red_lastweek_dalao_4 = "donghaispine_red_lastweek_dalao_4.qqby";
    public const string donghaispine_red_lastweek_dalao_5 = "donghaispine_red_lastweek_dalao_5.qqby";
    /// <summary>
    /// sd_ui and sd_ui2 pair a bare name with a numbered one that starts at 2, so
    /// "donghaispine_sd_ui1.qqby" is not among the constants.
    /// </summary>
    public const string donghaispine_sd_ui = "donghaispine_sd_ui.qqby";
    public const string donghaispine_sd_ui2 = "donghaispine_sd_ui2.qqby";
    /// <summary>
    /// Eleven donghaiui_ names follow, then the single donghaiuiloader_ name. donghaiui_common and
    /// donghaiui_commonui are distinct even though one identifier is a prefix of the other, and
    /// donghaiuiloader_common is a third, separate string.
    /// </summary>
    public const string donghaiui_common = "donghaiui_common.qqby";
    public const string donghaiui_commonui = "donghaiui_commonui.qqby";
    public const string donghaiui_dhdecorationpanel = "donghaiui_dhdecorationpanel.qqby";
    public const string donghaiui_dhmaingamepanel = "donghaiui_dhmaingamepanel.qqby";
    public const string donghaiui_dhpksinglepanel = "donghaiui_dhpksinglepanel.qqby";
    public const string donghaiui_dhpreviewpanel = "donghaiui_dhpreviewpanel.qqby";
    public const string donghaiui_dhshop = "donghaiui_dhshop.qqby";
    public const string donghaiui_dhworldrankpanel = "donghaiui_dhworldrankpanel.qqby";
    public const string donghaiui_effect = "donghaiui_effect.qqby";
    public const string donghaiui_loginpanelui = "donghaiui_loginpanelui.qqby";
    public const string donghaiui_seetpanelui = "donghaiui_seetpanelui.qqby";
    public const string donghaiuiloader_common = "donghaiuiloader_common.qqby";
    /// <summary>
    /// Six effect_ names (animations, materials, models, shaders, textures, timeline).
    /// "donghaieffect_common.qqby".StartsWith("effect_") is false, so a prefix test on "effect_"
    /// keeps these six apart from the donghaieffect_ family, while Contains("effect_") would match
    /// both.
    /// </summary>
    public const string effect_animations = "effect_animations.qqby";
    public const string effect_materials = "effect_materials.qqby";
    public const string effect_models = "effect_models.qqby";
    public const string effect_shaders = "effect_shaders.qqby";
    public const string effect_textures = "effect_textures.qqby";
    public const string effect_timeline = "effect_timeline.qqby";
    /// <summary>
    /// fonts_base plus fonts_num1 to fonts_num16, unpadded. Declaration order is numeric, so
    /// fonts_num10 comes after fonts_num9 and the seventeen names run as one contiguous block in
    /// List_allAssetBundleNames; fonts_num16 is the highest number, and "fonts_num17.qqby" is not
    /// among the constants.
    /// </summary>
    public const string fonts_base = "fonts_base.qqby";
    public const string fonts_num1 = "fonts_num1.qqby";
    public const string fonts_num2 = "fonts_num2.qqby";
    public const string fonts_num3 = "fonts_num3.qqby";
    public const string fonts_num4 = "fonts_num4.qqby";
    public const string fonts_num5 = "fonts_num5.qqby";
    public const string fonts_num6 = "fonts_num6.qqby";
    public const string fonts_num7 = "fonts_num7.qqby";
    public const string fonts_num8 = "fonts_num8.qqby";
    public const string fonts_num9 = "fonts_num9.qqby";
    public const string fonts_num10 = "fonts_num10.qqby";
    public const string fonts_num11 = "fonts_num11.qqby";
    public const string fonts_num12 = "fonts_num12.qqby";
    public const string fonts_num13 = "fonts_num13.qqby";
    public const string fonts_num14 = "fonts_num14.qqby";
    public const string fonts_num15 = "fonts_num15.qqby";
    public const string fonts_num16 = "fonts_num16.qqby";
    /// <summary>
    /// load, login, main, common and tools are the only names without an underscore, so their
    /// identifier is the whole base name. Because these are compile-time constants, they can also
    /// serve as case labels, as in case AssetBundleConfig.main: within a switch over a string.
    /// </summary>
    public const string load = "load.qqby";
    public const string login = "login.qqby";
    public const string main = "main.qqby";
    /// <summary>
    /// materials_headtexture, materials_outlineex and prefabs_launch are the only names with their
    /// prefixes. The text after the first underscore is kept verbatim in each value, so
    /// "materials_outlineex.qqby" must be matched exactly, letter for letter.
    /// </summary>
    public const string materials_headtexture = "materials_headtexture.qqby";
    public const string materials_outlineex = "materials_outlineex.qqby";
    public const string prefabs_launch = "prefabs_launch.qqby";
    /// <summary>
    /// sf_blue_ and sf_red_ each have ten three-digit numbers: 101, 102, then 301 to 602 as xx1 and
    /// xx2 pairs, with no 2xx number. Here the colour word alone separates the sets, since blue 401
    /// is "sf_blue_401.qqby" and red 401 is "sf_red_401.qqby", unlike donghai_actor_, where the
    /// leading digit differs too.
    /// </summary>
    public const string sf_blue_101 = "sf_blue_101.qqby";
    public const string sf_blue_102 = "sf_blue_102.qqby";
    public const string sf_blue_301 = "sf_blue_301.qqby";
    public const string sf_blue_302 = "sf_blue_302.qqby";
    public const string sf_blue_401 = "sf_blue_401.qqby";
    public const string sf_blue_402 = "sf_blue_402.qqby";
    public const string sf_blue_501 = "sf_blue_501.qqby";
    public const string sf_blue_502 = "sf_blue_502.qqby";
    public const string sf_blue_601 = "sf_blue_601.qqby";
    public const string sf_blue_602 = "sf_blue_602.qqby";
    public const string sf_red_101 = "sf_red_101.qqby";
    public const string sf_red_102 = "sf_red_102.qqby";
    public const string sf_red_301 = "sf_red_301.qqby";
    public const string sf_red_302 = "sf_red_302.qqby";
    public const string sf_red_401 = "sf_red_401.qqby";
    public const string sf_red_402 = "sf_red_402.qqby";
    public const string sf_red_501 = "sf_red_501.qqby";
    public const string sf_red_502 = "sf_red_502.qqby";
    public const string sf_red_601 = "sf_red_601.qqby";
    public const string sf_red_602 = "sf_red_602.qqby";
    /// <summary>
    /// From here to spine_yaojie_05, each name is repeated in both List_SpineBundleName and
    /// List_allAssetBundleNames, in the same order in both. A new spine_ constant therefore appears
    /// in a list only after it is added to that list as well; a name left out of one list is absent
    /// from that list's Contains and foreach results.
    /// </summary>
    public const string spine_a1gift_wz = "spine_a1gift_wz.qqby";
    public const string spine_barragetalk = "spine_barragetalk.qqby";
    /// <summary>
    /// Blue ids take three shapes. 20201, 20601 and 20602 have only an _in name; 20301 to 20502
    /// have _in and _skin_in_1; 20701 to 20802 have four names: the bare id, _in, _skin_1 and
    /// _skin_in_1. That makes 31 blue names, and the red block repeats the same shapes.
    /// </summary>
    public const string spine_blue_20201_in = "spine_blue_20201_in.qqby";
    public const string spine_blue_20301_in = "spine_blue_20301_in.qqby";
    public const string spine_blue_20301_skin_in_1 = "spine_blue_20301_skin_in_1.qqby";
    public const string spine_blue_20302_in = "spine_blue_20302_in.qqby";
    public const string spine_blue_20302_skin_in_1 = "spine_blue_20302_skin_in_1.qqby";
    public const string spine_blue_20401_in = "spine_blue_20401_in.qqby";
    public const string spine_blue_20401_skin_in_1 = "spine_blue_20401_skin_in_1.qqby";
    public const string spine_blue_20402_in = "spine_blue_20402_in.qqby";
    public const string spine_blue_20402_skin_in_1 = "spine_blue_20402_skin_in_1.qqby";
    public const string spine_blue_20501_in = "spine_blue_20501_in.qqby";
    public const string spine_blue_20501_skin_in_1 = "spine_blue_20501_skin_in_1.qqby";
    public const string spine_blue_20502_in = "spine_blue_20502_in.qqby";
    public const string spine_blue_20502_skin_in_1 = "spine_blue_20502_skin_in_1.qqby";
    public const string spine_blue_20601_in = "spine_blue_20601_in.qqby";
    public const string spine_blue_20602_in = "spine_blue_20602_in.qqby";
    public const string spine_blue_20701 = "spine_blue_20701.qqby";
    public const string spine_blue_20701_in = "spine_blue_20701_in.qqby";
    public const string spine_blue_20701_skin_1 = "spine_blue_20701_skin_1.qqby";
    public const string spine_blue_20701_skin_in_1 = "spine_blue_20701_skin_in_1.qqby";
    public const string spine_blue_20702 = "spine_blue_20702.qqby";
    public const string spine_blue_20702_in = "spine_blue_20702_in.qqby";
    public const string spine_blue_20702_skin_1 = "spine_blue_20702_skin_1.qqby";
    public const string spine_blue_20702_skin_in_1 = "spine_blue_20702_skin_in_1.qqby";
    public const string spine_blue_20801 = "spine_blue_20801.qqby";
    public const string spine_blue_20801_in = "spine_blue_20801_in.qqby";
    public const string spine_blue_20801_skin_1 = "spine_blue_20801_skin_1.qqby";
    public const string spine_blue_20801_skin_in_1 = "spine_blue_20801_skin_in_1.qqby";
    public const string spine_blue_20802 = "spine_blue_20802.qqby";
    public const string spine_blue_20802_in = "spine_blue_20802_in.qqby";
    public const string spine_blue_20802_skin_1 = "spine_blue_20802_skin_1.qqby";
    public const string spine_blue_20802_skin_in_1 = "spine_blue_20802_skin_in_1.qqby";
    public const string spine_counterattack = "spine_counterattack.qqby";
    public const string spine_douyinhuodong = "spine_douyinhuodong.qqby";
    public const string spine_douyinsuper01 = "spine_douyinsuper01.qqby";
    public const string spine_huaguoshan = "spine_huaguoshan.qqby";
    /// <summary>
    /// jn_tian and jn_yao differ only in their last word, so a single StartsWith("spine_jn_") test
    /// matches both, and only the full value picks one.
    /// </summary>
    public const string spine_jfb_bx = "spine_jfb_bx.qqby";
    public const string spine_jn_tian = "spine_jn_tian.qqby";
    public const string spine_jn_yao = "spine_jn_yao.qqby";
    public const string spine_kuaishouhuodong01 = "spine_kuaishouhuodong01.qqby";
    public const string spine_kuaishoupaiming01 = "spine_kuaishoupaiming01.qqby";
    public const string spine_kuaishoupaiming02 = "spine_kuaishoupaiming02.qqby";
    public const string spine_kuaishoupaiming02_ui = "spine_kuaishoupaiming02_ui.qqby";
    public const string spine_kuaishoupaiming_simei_l = "spine_kuaishoupaiming_simei_l.qqby";
    public const string spine_kuaishoupaiming_simei_r = "spine_kuaishoupaiming_simei_r.qqby";
    public const string spine_kuaishouqiuji01 = "spine_kuaishouqiuji01.qqby";
    public const string spine_listswitch = "spine_listswitch.qqby";
    public const string spine_liuguang = "spine_liuguang.qqby";
    /// <summary>
    /// Twelve spine_map_ names. spine_map_mrt has no number, unlike the commonspine_mrt_ run, and
    /// spine_map_bj is a different string from commonspine_map_bg, so neither family can be derived
    /// from the other by swapping prefixes.
    /// </summary>
    public const string spine_map_bj = "spine_map_bj.qqby";
    public const string spine_map_bq = "spine_map_bq.qqby";
    public const string spine_map_cangbaoge = "spine_map_cangbaoge.qqby";
    public const string spine_map_dalao = "spine_map_dalao.qqby";
    public const string spine_map_mrt = "spine_map_mrt.qqby";
    public const string spine_map_paihang = "spine_map_paihang.qqby";
    public const string spine_map_qianjing = "spine_map_qianjing.qqby";
    public const string spine_map_tianting = "spine_map_tianting.qqby";
    public const string spine_map_yijiezhimen = "spine_map_yijiezhimen.qqby";
    public const string spine_map_yuelaoshu = "spine_map_yuelaoshu.qqby";
    public const string spine_map_yunceng = "spine_map_yunceng.qqby";
    public const string spine_map_zhanling = "spine_map_zhanling.qqby";
    public const string spine_monkeyhead = "spine_monkeyhead.qqby";
    /// <summary>
    /// monthrank_1 to _5 run unpadded from 1, so the valid numbers are 1 to 5, and
    /// "spine_monthrank_0.qqby" is not among the constants.
    /// </summary>
    public const string spine_monthrank_1 = "spine_monthrank_1.qqby";
    public const string spine_monthrank_2 = "spine_monthrank_2.qqby";
    public const string spine_monthrank_3 = "spine_monthrank_3.qqby";
    public const string spine_monthrank_4 = "spine_monthrank_4.qqby";
    public const string spine_monthrank_5 = "spine_monthrank_5.qqby";
    public const string spine_pkloading = "spine_pkloading.qqby";
    /// <summary>
    /// The red spine_ block starts with spine_red_10201_in and mirrors the blue block id for id,
    /// with a leading 1 in place of 2. Its 31 names sit at the same offsets from the start of the
    /// block: spine_red_10701_skin_1 is as far from spine_red_10201_in as spine_blue_20701_skin_1
    /// is from spine_blue_20201_in.
    /// </summary>
    public const string spine_red_10201_in = "spine_red_10201_in.qqby";
    public const string spine_red_10301_in = "spine_red_10301_in.qqby";
    public const string spine_red_10301_skin_in_1 = "spine_red_10301_skin_in_1.qqby";
    public const string spine_red_10302_in = "spine_red_10302_in.qqby";
    public const string spine_red_10302_skin_in_1 = "spine_red_10302_skin_in_1.qqby";
    public const string spine_red_10401_in = "spine_red_10401_in.qqby";
    public const string spine_red_10401_skin_in_1 = "spine_red_10401_skin_in_1.qqby";
    public const string spine_red_10402_in = "spine_red_10402_in.qqby";
    public const string spine_red_10402_skin_in_1 = "spine_red_10402_skin_in_1.qqby";
    public const string spine_red_10501_in = "spine_red_10501_in.qqby";
    public const string spine_red_10501_skin_in_1 = "spine_red_10501_skin_in_1.qqby";
    public const string spine_red_10502_in = "spine_red_10502_in.qqby";
    public const string spine_red_10502_skin_in_1 = "spine_red_10502_skin_in_1.qqby";
    public const string spine_red_10601_in = "spine_red_10601_in.qqby";
    public const string spine_red_10602_in = "spine_red_10602_in.qqby";
    public const string spine_red_10701 = "spine_red_10701.qqby";
    public const string spine_red_10701_in = "spine_red_10701_in.qqby";
    public const string spine_red_10701_skin_1 = "spine_red_10701_skin_1.qqby";
    public const string spine_red_10701_skin_in_1 = "spine_red_10701_skin_in_1.qqby";
    public const string spine_red_10702 = "spine_red_10702.qqby";
    public const string spine_red_10702_in = "spine_red_10702_in.qqby";
    public const string spine_red_10702_skin_1 = "spine_red_10702_skin_1.qqby";
    public const string spine_red_10702_skin_in_1 = "spine_red_10702_skin_in_1.qqby";
    public const string spine_red_10801 = "spine_red_10801.qqby";
    public const string spine_red_10801_in = "spine_red_10801_in.qqby";
    public const string spine_red_10801_skin_1 = "spine_red_10801_skin_1.qqby";
    public const string spine_red_10801_skin_in_1 = "spine_red_10801_skin_in_1.qqby";
    public const string spine_red_10802 = "spine_red_10802.qqby";
    public const string spine_red_10802_in = "spine_red_10802_in.qqby";
    public const string spine_red_10802_skin_1 = "spine_red_10802_skin_1.qqby";
    public const string spine_red_10802_skin_in_1 = "spine_red_10802_skin_in_1.qqby";
    public const string spine_sppp = "spine_sppp.qqby";
    public const string spine_superblindbox = "spine_superblindbox.qqby";
    /// <summary>
    /// superxianjie has both _01 and _1, two distinct strings, and _1 sits between _01 and _02. The
    /// integer 1 formatted with two digits gives "spine_superxianjie_01.qqby" and formatted plainly
    /// gives "spine_superxianjie_1.qqby", so each formatting picks a different real entry;
    /// superyaojie repeats this exact shape.
    /// </summary>
    public const string spine_superxianjie_01 = "spine_superxianjie_01.qqby";
    public const string spine_superxianjie_1 = "spine_superxianjie_1.qqby";
    public const string spine_superxianjie_02 = "spine_superxianjie_02.qqby";
    public const string spine_superxianjie_03 = "spine_superxianjie_03.qqby";
    public const string spine_superxianjie_04 = "spine_superxianjie_04.qqby";
    public const string spine_superxianjie_05 = "spine_superxianjie_05.qqby";
    public const string spine_superyaojie_01 = "spine_superyaojie_01.qqby";
    public const string spine_superyaojie_1 = "spine_superyaojie_1.qqby";
    public const string spine_superyaojie_02 = "spine_superyaojie_02.qqby";
    public const string spine_superyaojie_03 = "spine_superyaojie_03.qqby";
    public const string spine_superyaojie_04 = "spine_superyaojie_04.qqby";
    public const string spine_superyaojie_05 = "spine_superyaojie_05.qqby";
    public const string spine_tiantin = "spine_tiantin.qqby";
    public const string spine_uiiii = "spine_uiiii.qqby";
    public const string spine_uisaoguang = "spine_uisaoguang.qqby";
    public const string spine_weekui_2 = "spine_weekui_2.qqby";
    /// <summary>
    /// xianjie_01 to _05 and yaojie_01 to _05 are plain two-digit runs with no extra _1 form, so
    /// the superxianjie and superyaojie shape does not carry over: "spine_xianjie_1.qqby" is not
    /// among the constants.
    /// </summary>
    public const string spine_xianjie_01 = "spine_xianjie_01.qqby";
    public const string spine_xianjie_02 = "spine_xianjie_02.qqby";
    public const string spine_xianjie_03 = "spine_xianjie_03.qqby";
    public const string spine_xianjie_04 = "spine_xianjie_04.qqby";
    public const string spine_xianjie_05 = "spine_xianjie_05.qqby";
    public const string spine_yangjianruchang01 = "spine_yangjianruchang01.qqby";
    public const string spine_yangjianruchangpaiming = "spine_yangjianruchangpaiming.qqby";
    public const string spine_yangjianruchangpaiming02 = "spine_yangjianruchangpaiming02.qqby";
    public const string spine_yaojie_01 = "spine_yaojie_01.qqby";
    public const string spine_yaojie_02 = "spine_yaojie_02.qqby";
    public const string spine_yaojie_03 = "spine_yaojie_03.qqby";
    public const string spine_yaojie_04 = "spine_yaojie_04.qqby";
    public const string spine_yaojie_05 = "spine_yaojie_05.qqby";
    /// <summary>
    /// tiangongmap_map_1 is the only tiangongmap_ name. tools is both a name on its own and the
    /// stem of tools_audiosound and tools_uiroot, so "tools.qqby" and "tools_uiroot.qqby" are
    /// separate entries even though one identifier is a prefix of the other.
    /// </summary>
    public const string tiangongmap_map_1 = "tiangongmap_map_1.qqby";
    public const string tools = "tools.qqby";
    public const string tools_audiosound = "tools_audiosound.qqby";
    public const string tools_uiroot = "tools_uiroot.qqby";
    /// <summary>
    /// Thirteen uiatlas_ names: common, effect, and eleven with the loader_ infix. Seven of the
    /// loader names end in two letter pairs joined by an underscore (ar_sa, en_us, in_id, ko_kr,
    /// vi_et, zh_cn, zh_tw), and four end in a single word (bg, main, pk, shop); bg and pk are also
    /// two letters long, so suffix length alone does not split these groups.
    /// </summary>
    public const string uiatlas_common = "uiatlas_common.qqby";
    public const string uiatlas_effect = "uiatlas_effect.qqby";
    public const string uiatlas_loader_ar_sa = "uiatlas_loader_ar_sa.qqby";
    public const string uiatlas_loader_bg = "uiatlas_loader_bg.qqby";
    public const string uiatlas_loader_en_us = "uiatlas_loader_en_us.qqby";
    public const string uiatlas_loader_in_id = "uiatlas_loader_in_id.qqby";
    public const string uiatlas_loader_ko_kr = "uiatlas_loader_ko_kr.qqby";
    public const string uiatlas_loader_main = "uiatlas_loader_main.qqby";
    public const string uiatlas_loader_pk = "uiatlas_loader_pk.qqby";
    public const string uiatlas_loader_shop = "uiatlas_loader_shop.qqby";
    public const string uiatlas_loader_vi_et = "uiatlas_loader_vi_et.qqby";
    public const string uiatlas_loader_zh_cn = "uiatlas_loader_zh_cn.qqby";
    public const string uiatlas_loader_zh_tw = "uiatlas_loader_zh_tw.qqby";
    /// <summary>
    /// Fifteen video_ names: settle_fail, settle_win, start_1 to start_7 and week_2_0 to week_2_5.
    /// The week_2_ run starts at 0 while start_ starts at 1, so the same index does not pick
    /// matching entries: 0 is valid for week_2_, but "video_start_0.qqby" is not among the
    /// constants.
    /// </summary>
    public const string video_settle_fail = "video_settle_fail.qqby";
    public const string video_settle_win = "video_settle_win.qqby";
    public const string video_start_1 = "video_start_1.qqby";
    public const string video_start_2 = "video_start_2.qqby";
    public const string video_start_3 = "video_start_3.qqby";
    public const string video_start_4 = "video_start_4.qqby";
    public const string video_start_5 = "video_start_5.qqby";
    public const string video_start_6 = "video_start_6.qqby";
    public const string video_start_7 = "video_start_7.qqby";
    public const string video_week_2_0 = "video_week_2_0.qqby";
    public const string video_week_2_1 = "video_week_2_1.qqby";
    public const string video_week_2_2 = "video_week_2_2.qqby";
    public const string video_week_2_3 = "video_week_2_3.qqby";
    public const string video_week_2_4 = "video_week_2_4.qqby";
    public const string video_week_2_5 = "video_week_2_5.qqby";
    /// <summary>
    /// The field is public static and not readonly, so any code can replace the list or change its
    /// contents, and every reader shares that one instance. It holds the fifteen video_ names in
    /// declaration order, with Count 15 and indices 0 to 14; index 9, for example, is
    /// "video_week_2_0.qqby". Contains compares whole strings, so only these exact values are
    /// found.
    /// </summary>
    public static List<string> List_VideoBundleName = new List<string>()
    {
         video_settle_fail,
         video_settle_win,
         video_start_1,
         video_start_2,
         video_start_3,
         video_start_4,
         video_start_5,
         video_start_6,
         video_start_7,
         video_week_2_0,
         video_week_2_1,
         video_week_2_2,
         video_week_2_3,
         video_week_2_4,
         video_week_2_5,
    };
    /// <summary>
    /// Holds the 130 spine_ names, from spine_a1gift_wz at index 0 to spine_yaojie_05 at index 129,
    /// in declaration order. It takes no commonspine_ or donghaispine_ names even though their text
    /// contains "spine", so Contains("commonspine_star01.qqby") is false here. The trailing comma
    /// and blank line before the closing brace are allowed in a collection initializer and add no
    /// entry.
    /// </summary>
    public static List<string> List_SpineBundleName = new List<string>()
    {
         spine_a1gift_wz,
         spine_barragetalk,
         spine_blue_20201_in,
         spine_blue_20301_in,
         spine_blue_20301_skin_in_1,
         spine_blue_20302_in,
         spine_blue_20302_skin_in_1,
         spine_blue_20401_in,
         spine_blue_20401_skin_in_1,
         spine_blue_20402_in,
         spine_blue_20402_skin_in_1,
         spine_blue_20501_in,
         spine_blue_20501_skin_in_1,
         spine_blue_20502_in,
         spine_blue_20502_skin_in_1,
         spine_blue_20601_in,
         spine_blue_20602_in,
         spine_blue_20701,
         spine_blue_20701_in,
         spine_blue_20701_skin_1,
         spine_blue_20701_skin_in_1,
         spine_blue_20702,
         spine_blue_20702_in,
         spine_blue_20702_skin_1,
         spine_blue_20702_skin_in_1,
         spine_blue_20801,
         spine_blue_20801_in,
         spine_blue_20801_skin_1,
         spine_blue_20801_skin_in_1,
         spine_blue_20802,
         spine_blue_20802_in,
         spine_blue_20802_skin_1,
         spine_blue_20802_skin_in_1,
         spine_counterattack,
         spine_douyinhuodong,
         spine_douyinsuper01,
         spine_huaguoshan,
         spine_jfb_bx,
         spine_jn_tian,
         spine_jn_yao,
         spine_kuaishouhuodong01,
         spine_kuaishoupaiming01,
         spine_kuaishoupaiming02,
         spine_kuaishoupaiming02_ui,
         spine_kuaishoupaiming_simei_l,
         spine_kuaishoupaiming_simei_r,
         spine_kuaishouqiuji01,
         spine_listswitch,
         spine_liuguang,
         spine_map_bj,
         spine_map_bq,
         spine_map_cangbaoge,
         spine_map_dalao,
         spine_map_mrt,
         spine_map_paihang,
         spine_map_qianjing,
         spine_map_tianting,
         spine_map_yijiezhimen,
         spine_map_yuelaoshu,
         spine_map_yunceng,
         spine_map_zhanling,
         spine_monkeyhead,
         spine_monthrank_1,
         spine_monthrank_2,
         spine_monthrank_3,
         spine_monthrank_4,
         spine_monthrank_5,
         spine_pkloading,
         spine_red_10201_in,
         spine_red_10301_in,
         spine_red_10301_skin_in_1,
         spine_red_10302_in,
         spine_red_10302_skin_in_1,
         spine_red_10401_in,
         spine_red_10401_skin_in_1,
         spine_red_10402_in,
         spine_red_10402_skin_in_1,
         spine_red_10501_in,
         spine_red_10501_skin_in_1,
         spine_red_10502_in,
         spine_red_10502_skin_in_1,
         spine_red_10601_in,
         spine_red_10602_in,
         spine_red_10701,
         spine_red_10701_in,
         spine_red_10701_skin_1,
         spine_red_10701_skin_in_1,
         spine_red_10702,
         spine_red_10702_in,
         spine_red_10702_skin_1,
         spine_red_10702_skin_in_1,
         spine_red_10801,
         spine_red_10801_in,
         spine_red_10801_skin_1,
         spine_red_10801_skin_in_1,
         spine_red_10802,
         spine_red_10802_in,
         spine_red_10802_skin_1,
         spine_red_10802_skin_in_1,
         spine_sppp,
         spine_superblindbox,
         spine_superxianjie_01,
         spine_superxianjie_1,
         spine_superxianjie_02,
         spine_superxianjie_03,
         spine_superxianjie_04,
         spine_superxianjie_05,
         spine_superyaojie_01,
         spine_superyaojie_1,
         spine_superyaojie_02,
         spine_superyaojie_03,
         spine_superyaojie_04,
         spine_superyaojie_05,
         spine_tiantin,
         spine_uiiii,
         spine_uisaoguang,
         spine_weekui_2,
         spine_xianjie_01,
         spine_xianjie_02,
         spine_xianjie_03,
         spine_xianjie_04,
         spine_xianjie_05,
         spine_yangjianruchang01,
         spine_yangjianruchangpaiming,
         spine_yangjianruchangpaiming02,
         spine_yaojie_01,
         spine_yaojie_02,
         spine_yaojie_03,
         spine_yaojie_04,
         spine_yaojie_05,

    };
    /// <summary>
    /// Declared with an empty initializer, so it starts with Count 0: a foreach over it runs zero
    /// times and Contains returns false for every name, actor_bulletbase included, until some code
    /// adds entries at run time.
    /// </summary>
    public static List<string> List_allBulletBundlesName = new List<string>()
    {



    };
    /// <summary>
    /// Repeats the constants above in their declaration order. No two constants share a value, so
    /// each string occurs once here, but every entry of List_VideoBundleName and
    /// List_SpineBundleName occurs here too, so joining the lists would repeat those 145 names.
    /// IndexOf and Contains scan from the start, and a constant inserted anywhere but the end
    /// shifts the index of every later entry by one.
    /// </summary>
    public static List<string> List_allAssetBundleNames = new List<string>()
    {
        actor_actorbase,
        actor_bulletbase,
        audio_bgm,
        audio_bossin,
        audio_bossskinin,
        audio_dhgift,
        audio_effect,
        audio_gift,
        audio_shop,
        audio_superbossin,
        audio_system,
        camera_gamecamera,
        common,
        commonspine_baywindow1,
        commonspine_baywindow2,
        commonspine_baywindow_1007,
        commonspine_baywindow_1007_dy,
        commonspine_baywindow_1009,
        commonspine_bepromoted_0,
        commonspine_bepromoted_01,
        commonspine_bepromoted_02,
        commonspine_bepromoted_03,
        commonspine_bepromoted_04,
        commonspine_bepromoted_05,
        commonspine_bepromoted_06,
        commonspine_bepromoted_07,
        commonspine_bepromoted_08,
        commonspine_bepromoted_09,
        commonspine_bepromoted_10,
        commonspine_bigo_liwu,
        commonspine_bzhan_liwu,
        commonspine_dv01,
        commonspine_dv02,
        commonspine_dv03,
        commonspine_dv04,
        commonspine_dv05,
        commonspine_dvzb,
        commonspine_dy_liwu,
        commonspine_hd_wz,
        commonspine_hd_wz_lg,
        commonspine_img__0000_h10,
        commonspine_img__0001_h9,
        commonspine_img__0002_h8,
        commonspine_img__0003_h7,
        commonspine_img__0004_h3,
        commonspine_img__0004_h4,
        commonspine_img__0004_h6,
        commonspine_img__0005_h5,
        commonspine_img__0008_h2,
        commonspine_img__0009_h1,
        commonspine_kbls4_1,
        commonspine_kbls4_2,
        commonspine_kbls4_3,
        commonspine_kbls4_4,
        commonspine_ks_liwu,
        commonspine_lg_xzdl_wz,
        commonspine_limitedboss_1007,
        commonspine_limitedboss_1009,
        commonspine_limitedbossui_1007,
        commonspine_limitedbossui_1007_dy,
        commonspine_limitedbossui_1009,
        commonspine_loginbg,
        commonspine_logintitle,
        commonspine_map_bg,
        commonspine_map_bq,
        commonspine_map_difu,
        commonspine_map_hgs,
        commonspine_map_lg,
        commonspine_map_qianjing,
        commonspine_map_tianting,
        commonspine_map_xlys,
        commonspine_momo_liwu,
        commonspine_mrt_01,
        commonspine_mrt_02,
        commonspine_mrt_03,
        commonspine_mrt_04,
        commonspine_mrt_05,
        commonspine_no1_tx,
        commonspine_no2_tx,
        commonspine_no3_tx,
        commonspine_no4_tx,
        commonspine_no5_tx,
        commonspine_qjsdwjhf01,
        commonspine_qjsdwjhf02,
        commonspine_qjsdwjhf03,
        commonspine_qjsdwjtxk01,
        commonspine_qjsdwjtxk02,
        commonspine_qjsdwjtxk03,
        commonspine_qjsdzbtxk01,
        commonspine_qjsdzbtxk02,
        commonspine_qjsdzbtxk03,
        commonspine_qykg_liwu,
        commonspine_s5_z1,
        commonspine_s5_z2,
        commonspine_s5_z3,
        commonspine_s5_z4,
        commonspine_s_z1,
        commonspine_s_z2,
        commonspine_s_z3,
        commonspine_shouhupp_0,
        commonspine_shouhupp_1,
        commonspine_shouhupp_2,
        commonspine_shouhupp_3,
        commonspine_shouhupp_4,
        commonspine_shouhupp_5,
        commonspine_shouhupp_6,
        commonspine_shouhupp_7,
        commonspine_shouhupp_8,
        commonspine_sph_liwu,
        commonspine_star01,
        commonspine_star02,
        commonspine_super_ui_3,
        commonspine_tk_liwu,
        commonspine_ttsd_denglong,
        commonspine_ttsd_denglong_glow,
        commonspine_ttsd_denglong_glow01,
        commonspine_ui_3,
        commonspine_ui_jingjisai,
        commonspine_xinchunhead1,
        commonspine_xinchunhead2,
        commonspine_xinchunhead3,
        commonspine_xinchunhead4,
        commonspine_xinchunhead5,
        commonspine_xzdl_wz,
        commonspine_zhead0,
        commonspine_zhead1,
        commonspine_zhead2,
        commonspine_zhead3,
        commonspine_zhead4,
        commonspine_zhead5,
        commonspine_zhead6,
        commonspine_zhead7,
        commonspine_zhead8,
        commonspine_zhead9,
        commonspine_zhead10,
        commonspine_zhead11,
        commonui_common,
        commonui_intimacy,
        commonuiloader_common,
        commonuiloader_gamerheadwin,
        commonuiloader_gamerskingoods,
        commonuiloader_intimacy,
        commonuiloader_regionhead,
        commonuiloader_regionicon,
        commonuiloader_sceneloadpanel,
        data_config,
        data_language,
        dhvideo_dh_logincover,
        dhvideo_dystart_1,
        dhvideo_settle_win,
        dhvideo_start_1,
        dhvideo_start_2,
        dhvideo_start_3,
        donghai_actor_actorbase,
        donghai_actor_blue_20101,
        donghai_actor_blue_20102,
        donghai_actor_blue_20103,
        donghai_actor_blue_20104,
        donghai_actor_blue_20105,
        donghai_actor_blue_20106,
        donghai_actor_blue_20107,
        donghai_actor_blue_20108,
        donghai_actor_blue_20109,
        donghai_actor_blue_20110,
        donghai_actor_blue_20111,
        donghai_actor_blue_20301,
        donghai_actor_blue_20302,
        donghai_actor_blue_20401,
        donghai_actor_blue_20402,
        donghai_actor_blue_20501,
        donghai_actor_blue_20502,
        donghai_actor_blue_20601,
        donghai_actor_blue_20602,
        donghai_actor_blue_20701,
        donghai_actor_blue_20702,
        donghai_actor_blue_20801,
        donghai_actor_blue_20802,
        donghai_actor_blue_40101,
        donghai_actor_red_10101,
        donghai_actor_red_10102,
        donghai_actor_red_10103,
        donghai_actor_red_10104,
        donghai_actor_red_10105,
        donghai_actor_red_10106,
        donghai_actor_red_10107,
        donghai_actor_red_10108,
        donghai_actor_red_10109,
        donghai_actor_red_10110,
        donghai_actor_red_10111,
        donghai_actor_red_10301,
        donghai_actor_red_10302,
        donghai_actor_red_10401,
        donghai_actor_red_10402,
        donghai_actor_red_10501,
        donghai_actor_red_10502,
        donghai_actor_red_10601,
        donghai_actor_red_10602,
        donghai_actor_red_10701,
        donghai_actor_red_10702,
        donghai_actor_red_10801,
        donghai_actor_red_10802,
        donghai_actor_red_30101,
        donghaieffect_blue_20101,
        donghaieffect_blue_20301,
        donghaieffect_blue_20302,
        donghaieffect_blue_20401,
        donghaieffect_blue_20402,
        donghaieffect_blue_20501,
        donghaieffect_blue_20502,
        donghaieffect_blue_20601,
        donghaieffect_blue_20602,
        donghaieffect_blue_20701,
        donghaieffect_blue_20702,
        donghaieffect_blue_20801,
        donghaieffect_blue_20802,
        donghaieffect_common,
        donghaieffect_donghai_ui,
        donghaieffect_lg_scene_effects,
        donghaieffect_longwang,
        donghaieffect_red_10101,
        donghaieffect_red_10301,
        donghaieffect_red_10401,
        donghaieffect_red_10402,
        donghaieffect_red_10501,
        donghaieffect_red_10502,
        donghaieffect_red_10601,
        donghaieffect_red_10602,
        donghaieffect_red_10701,
        donghaieffect_red_10702,
        donghaieffect_red_10801,
        donghaieffect_red_10802,
        donghairole_longwang,
        donghairole_scene,
        donghairole_sunwukong_longgong,
        donghaiscene_donghaidriver,
        donghaiscene_jingubang,
        donghaiscene_longgong,
        donghaiscene_longgongscene,
        donghaiscene_map,
        donghaiscene_scene,
        donghaiscene_volumefog,
        donghaispine_10201_in,
        donghaispine_20201_in,
        donghaispine_blue_20101_in_spine,
        donghaispine_blue_20301_in_spine,
        donghaispine_blue_20302_in_spine,
        donghaispine_blue_20401_in_spine,
        donghaispine_blue_20402_in_spine,
        donghaispine_blue_20501_in_spine,
        donghaispine_blue_20502_in_spine,
        donghaispine_blue_20601_in_spine,
        donghaispine_blue_20602_in_spine,
        donghaispine_blue_20701_in_spine,
        donghaispine_blue_20702_in_spine,
        donghaispine_blue_20801_in_spine,
        donghaispine_blue_20802_in_spine,
        donghaispine_blue_dalao_1,
        donghaispine_blue_dalao_2,
        donghaispine_blue_dalao_3,
        donghaispine_blue_dalao_4,
        donghaispine_blue_dalao_5,
        donghaispine_blue_lastweek_dalao_1,
        donghaispine_blue_lastweek_dalao_2,
        donghaispine_blue_lastweek_dalao_3,
        donghaispine_blue_lastweek_dalao_4,
        donghaispine_blue_lastweek_dalao_5,
        donghaispine_counterattack2,
        donghaispine_dh_barragetalk,
        donghaispine_dt_lg_01,
        donghaispine_dt_lg_02,
        donghaispine_dt_lg_03,
        donghaispine_dt_lg_04,
        donghaispine_dt_lg_05,
        donghaispine_dt_lg_06,
        donghaispine_dt_lg_07,
        donghaispine_dt_lg_08,
        donghaispine_dt_lg_09,
        donghaispine_gift_wz,
        donghaispine_huoyan_ui,
        donghaispine_jindutiao,
        donghaispine_jindutiao_ui1,
        donghaispine_jinjie_ui,
        donghaispine_lgmap_dalao,
        donghaispine_red_10101_in_spine,
        donghaispine_red_10301_in_spine,
        donghaispine_red_10302_in_spine,
        donghaispine_red_10401_in_spine,
        donghaispine_red_10402_in_spine,
        donghaispine_red_10501_in_spine,
        donghaispine_red_10502_in_spine,
        donghaispine_red_10601_in_spine,
        donghaispine_red_10602_in_spine,
        donghaispine_red_10701_in_spine,
        donghaispine_red_10702_in_spine,
        donghaispine_red_10801_in_spine,
        donghaispine_red_10802_in_spine,
        donghaispine_red_dalao_1,
        donghaispine_red_dalao_2,
        donghaispine_red_dalao_3,
        donghaispine_red_dalao_4,
        donghaispine_red_dalao_5,
        donghaispine_red_lastweek_dalao_1,
        donghaispine_red_lastweek_dalao_2,
        donghaispine_red_lastweek_dalao_3,
        donghaispine_red_lastweek_dalao_4,
        donghaispine_red_lastweek_dalao_5,
        donghaispine_sd_ui,
        donghaispine_sd_ui2,
        donghaiui_common,
        donghaiui_commonui,
        donghaiui_dhdecorationpanel,
        donghaiui_dhmaingamepanel,
        donghaiui_dhpksinglepanel,
        donghaiui_dhpreviewpanel,
        donghaiui_dhshop,
        donghaiui_dhworldrankpanel,
        donghaiui_effect,
        donghaiui_loginpanelui,
        donghaiui_seetpanelui,
        donghaiuiloader_common,
        effect_animations,
        effect_materials,
        effect_models,
        effect_shaders,
        effect_textures,
        effect_timeline,
        fonts_base,
        fonts_num1,
        fonts_num2,
        fonts_num3,
        fonts_num4,
        fonts_num5,
        fonts_num6,
        fonts_num7,
        fonts_num8,
        fonts_num9,
        fonts_num10,
        fonts_num11,
        fonts_num12,
        fonts_num13,
        fonts_num14,
        fonts_num15,
        fonts_num16,
        load,
        login,
        main,
        materials_headtexture,
        materials_outlineex,
        prefabs_launch,
        sf_blue_101,
        sf_blue_102,
        sf_blue_301,
        sf_blue_302,
        sf_blue_401,
        sf_blue_402,
        sf_blue_501,
        sf_blue_502,
        sf_blue_601,
        sf_blue_602,
        sf_red_101,
        sf_red_102,
        sf_red_301,
        sf_red_302,
        sf_red_401,
        sf_red_402,
        sf_red_501,
        sf_red_502,
        sf_red_601,
        sf_red_602,
        spine_a1gift_wz,
        spine_barragetalk,
        spine_blue_20201_in,
        spine_blue_20301_in,
        spine_blue_20301_skin_in_1,
        spine_blue_20302_in,
        spine_blue_20302_skin_in_1,
        spine_blue_20401_in,
        spine_blue_20401_skin_in_1,
        spine_blue_20402_in,
        spine_blue_20402_skin_in_1,
        spine_blue_20501_in,
        spine_blue_20501_skin_in_1,
        spine_blue_20502_in,
        spine_blue_20502_skin_in_1,
        spine_blue_20601_in,
        spine_blue_20602_in,
        spine_blue_20701,
        spine_blue_20701_in,
        spine_blue_20701_skin_1,
        spine_blue_20701_skin_in_1,
        spine_blue_20702,
        spine_blue_20702_in,
        spine_blue_20702_skin_1,
        spine_blue_20702_skin_in_1,
        spine_blue_20801,
        spine_blue_20801_in,
        spine_blue_20801_skin_1,
        spine_blue_20801_skin_in_1,
        spine_blue_20802,
        spine_blue_20802_in,
        spine_blue_20802_skin_1,
        spine_blue_20802_skin_in_1,
        spine_counterattack,
        spine_douyinhuodong,
        spine_douyinsuper01,
        spine_huaguoshan,
        spine_jfb_bx,
        spine_jn_tian,
        spine_jn_yao,
        spine_kuaishouhuodong01,
        spine_kuaishoupaiming01,
        spine_kuaishoupaiming02,
        spine_kuaishoupaiming02_ui,
        spine_kuaishoupaiming_simei_l,
        spine_kuaishoupaiming_simei_r,
        spine_kuaishouqiuji01,
        spine_listswitch,
        spine_liuguang,
        spine_map_bj,
        spine_map_bq,
        spine_map_cangbaoge,
        spine_map_dalao,
        spine_map_mrt,
        spine_map_paihang,
        spine_map_qianjing,
        spine_map_tianting,
        spine_map_yijiezhimen,
        spine_map_yuelaoshu,
        spine_map_yunceng,
        spine_map_zhanling,
        spine_monkeyhead,
        spine_monthrank_1,
        spine_monthrank_2,
        spine_monthrank_3,
        spine_monthrank_4,
        spine_monthrank_5,
        spine_pkloading,
        spine_red_10201_in,
        spine_red_10301_in,
        spine_red_10301_skin_in_1,
        spine_red_10302_in,
        spine_red_10302_skin_in_1,
        spine_red_10401_in,
        spine_red_10401_skin_in_1,
        spine_red_10402_in,
        spine_red_10402_skin_in_1,
        spine_red_10501_in,
        spine_red_10501_skin_in_1,
        spine_red_10502_in,
        spine_red_10502_skin_in_1,
        spine_red_10601_in,
        spine_red_10602_in,
        spine_red_10701,
        spine_red_10701_in,
        spine_red_10701_skin_1,
        spine_red_10701_skin_in_1,
        spine_red_10702,
        spine_red_10702_in,
        spine_red_10702_skin_1,
        spine_red_10702_skin_in_1,
        spine_red_10801,
        spine_red_10801_in,
        spine_red_10801_skin_1,
        spine_red_10801_skin_in_1,
        spine_red_10802,
        spine_red_10802_in,
        spine_red_10802_skin_1,
        spine_red_10802_skin_in_1,
        spine_sppp,
        spine_superblindbox,
        spine_superxianjie_01,
        spine_superxianjie_1,
        spine_superxianjie_02,
        spine_superxianjie_03,
        spine_superxianjie_04,
        spine_superxianjie_05,
        spine_superyaojie_01,
        spine_superyaojie_1,
        spine_superyaojie_02,
        spine_superyaojie_03,
        spine_superyaojie_04,
        spine_superyaojie_05,
        spine_tiantin,
        spine_uiiii,
        spine_uisaoguang,
        spine_weekui_2,
        spine_xianjie_01,
        spine_xianjie_02,
        spine_xianjie_03,
        spine_xianjie_04,
        spine_xianjie_05,
        spine_yangjianruchang01,
        spine_yangjianruchangpaiming,
        spine_yangjianruchangpaiming02,
        spine_yaojie_01,
        spine_yaojie_02,
        spine_yaojie_03,
        spine_yaojie_04,
        spine_yaojie_05,
        tiangongmap_map_1,
        tools,
        tools_audiosound,
        tools_uiroot,
        uiatlas_common,
        uiatlas_effect,
        uiatlas_loader_ar_sa,
        uiatlas_loader_bg,
        uiatlas_loader_en_us,
        uiatlas_loader_in_id,
        uiatlas_loader_ko_kr,
        uiatlas_loader_main,
        uiatlas_loader_pk,
        uiatlas_loader_shop,
        uiatlas_loader_vi_et,
        uiatlas_loader_zh_cn,
        uiatlas_loader_zh_tw,
        video_settle_fail,
        video_settle_win,
        video_start_1,
        video_start_2,
        video_start_3,
        video_start_4,
        video_start_5,
        video_start_6,
        video_start_7,
        video_week_2_0,
        video_week_2_1,
        video_week_2_2,
        video_week_2_3,
        video_week_2_4,
        video_week_2_5,

    };

}
