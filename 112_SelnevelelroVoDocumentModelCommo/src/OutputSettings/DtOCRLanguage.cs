namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// OCRで指定可能な言語です。
    /// OCRカスタマイズファイル(AreaFunctionList.xml)の言語リストはメンバー名で指定し、
    /// 設定ファイルにもメンバー名で保存されます。SWATのOCR言語(DtSwatOCRLanguage)と同じ名前・同じ並びです。
    /// </summary>
    public enum DtOCRLanguage
    {
        /// <summary>
        /// OCRなし(未設定)
        /// </summary>
        None = 0,

        /// <summary>
        /// 日本語
        /// </summary>
        Japanese,

        /// <summary>
        /// 英語
        /// </summary>
        English,

        /// <summary>
        /// 簡体字中国語
        /// </summary>
        SimplifiedChinese,

        /// <summary>
        /// フランス語
        /// </summary>
        French,

        /// <summary>
        /// イタリア語
        /// </summary>
        Italian,

        /// <summary>
        /// ドイツ語
        /// </summary>
        German,

        /// <summary>
        /// スペイン語
        /// </summary>
        Spanish,

        /// <summary>
        /// オランダ語
        /// </summary>
        Dutch,

        /// <summary>
        /// ポルトガル語
        /// </summary>
        Portuguese,

        /// <summary>
        /// アルバニア語
        /// </summary>
        Albanian,

        /// <summary>
        /// カタルーニャ語
        /// </summary>
        Catalan,

        /// <summary>
        /// デンマーク語
        /// </summary>
        Danish,

        /// <summary>
        /// フィンランド語
        /// </summary>
        Finnish,

        /// <summary>
        /// アイスランド語
        /// </summary>
        Icelandic,

        /// <summary>
        /// ノルウェー語
        /// </summary>
        Norwegian,

        /// <summary>
        /// スウェーデン語
        /// </summary>
        Swedish,

        /// <summary>
        /// 韓国語
        /// </summary>
        Korean,

        /// <summary>
        /// 繁体字中国語
        /// </summary>
        TraditionalChinese,

        /// <summary>
        /// 数字
        /// </summary>
        Numeric,

        /// <summary>
        /// イギリス英語
        /// </summary>
        British,

        /// <summary>
        /// ブラジル語
        /// </summary>
        Brazilian,

        /// <summary>
        /// ガリシア語
        /// </summary>
        Galician,

        /// <summary>
        /// ギリシャ語
        /// </summary>
        Greek,

        /// <summary>
        /// チェコ語
        /// </summary>
        Czech,

        /// <summary>
        /// ハンガリー語
        /// </summary>
        Hungarian,

        /// <summary>
        /// ポーランド語
        /// </summary>
        Polish,

        /// <summary>
        /// ルーマニア語
        /// </summary>
        Romanian,

        /// <summary>
        /// スロバキア語
        /// </summary>
        Slovak,

        /// <summary>
        /// クロアチア語
        /// </summary>
        Croatian,

        /// <summary>
        /// セルビア語
        /// </summary>
        Serbian,

        /// <summary>
        /// スロベニア語
        /// </summary>
        Slovenian,

        /// <summary>
        /// ルクセンブルク語
        /// </summary>
        Luxemburgian,

        /// <summary>
        /// トルコ語
        /// </summary>
        Turkish,

        /// <summary>
        /// ロシア語
        /// </summary>
        Russian,

        /// <summary>
        /// ベラルーシ語
        /// </summary>
        Byelorussian,

        /// <summary>
        /// ウクライナ語
        /// </summary>
        Ukrainian,

        /// <summary>
        /// マケドニア語
        /// </summary>
        Macedonian,

        /// <summary>
        /// ブルガリア語
        /// </summary>
        Bulgarian,

        /// <summary>
        /// エストニア語
        /// </summary>
        Estonian,

        /// <summary>
        /// リトアニア語
        /// </summary>
        Lithuanian,

        /// <summary>
        /// アフリカーンス語
        /// </summary>
        Afrikaans,

        /// <summary>
        /// アイルランド・ゲール語
        /// </summary>
        IrishGaelic,

        /// <summary>
        /// スコットランド・ゲール言語
        /// </summary>
        ScottishGaelic,

        /// <summary>
        /// バスク語
        /// </summary>
        Basque,

        /// <summary>
        /// ブルトン語
        /// </summary>
        Breton,

        /// <summary>
        /// コルシカ語
        /// </summary>
        Corsican,

        /// <summary>
        /// フリジア語
        /// </summary>
        Frisian,

        /// <summary>
        /// ナイノシュク
        /// </summary>
        Nynorsk,

        /// <summary>
        /// インドネシア語
        /// </summary>
        Indonesian,

        /// <summary>
        /// マレー語
        /// </summary>
        Malay,

        /// <summary>
        /// スワヒリ語
        /// </summary>
        Swahili,

        /// <summary>
        /// タガログ語
        /// </summary>
        Tagalog,

        /// <summary>
        /// ケチュア語
        /// </summary>
        Quecha,

        /// <summary>
        /// アイマラ語
        /// </summary>
        Aymara,

        /// <summary>
        /// フェロー語
        /// </summary>
        Faroese,

        /// <summary>
        /// フリウリ語
        /// </summary>
        Friulian,

        /// <summary>
        /// グリーンランド語
        /// </summary>
        Greenlandic,

        /// <summary>
        /// ハイチ・クレオール語
        /// </summary>
        HaitianCreole,

        /// <summary>
        /// レト＝ロマン語
        /// </summary>
        RhaetoRomanic,

        /// <summary>
        /// サルデーニャ語
        /// </summary>
        Sardinian,

        /// <summary>
        /// クルド
        /// </summary>
        Kurdish,

        /// <summary>
        /// セブアノ語
        /// </summary>
        Cebuano,

        /// <summary>
        /// ベンバ語
        /// </summary>
        Bemba,

        /// <summary>
        /// チャモロ語
        /// </summary>
        Chamorro,

        /// <summary>
        /// フィジー語
        /// </summary>
        Fijan,

        /// <summary>
        /// ガンダ語
        /// </summary>
        Ganda,

        /// <summary>
        /// ハニ語
        /// </summary>
        Hani,

        /// <summary>
        /// イド語
        /// </summary>
        Ido,

        /// <summary>
        /// インターリングア語
        /// </summary>
        Interlingua,

        /// <summary>
        /// キコンゴ語
        /// </summary>
        Kicongo,

        /// <summary>
        /// ルワンダ語
        /// </summary>
        Kinyarwanda,

        /// <summary>
        /// マダガスカル語
        /// </summary>
        Malagasy,

        /// <summary>
        /// マオリ語
        /// </summary>
        Maori,

        /// <summary>
        /// マヤ語
        /// </summary>
        Mayan,

        /// <summary>
        /// ミナンカバウ語
        /// </summary>
        Minangkabau,

        /// <summary>
        /// ナワトル語
        /// </summary>
        Nahuatl,

        /// <summary>
        /// ニャンジャ語
        /// </summary>
        Nyanja,

        /// <summary>
        /// ルンディ語
        /// </summary>
        Rundi,

        /// <summary>
        /// サモア語
        /// </summary>
        Samoan,

        /// <summary>
        /// ショナ語
        /// </summary>
        Shona,

        /// <summary>
        /// ソマリ語
        /// </summary>
        Somali,

        /// <summary>
        /// ソト語
        /// </summary>
        Sotho,

        /// <summary>
        /// スンダ語
        /// </summary>
        Sundanese,

        /// <summary>
        /// タヒチ語
        /// </summary>
        Tahitian,

        /// <summary>
        /// トンガ語
        /// </summary>
        Tonga,

        /// <summary>
        /// ツワナ語
        /// </summary>
        Tswana,

        /// <summary>
        /// ウォロフ語
        /// </summary>
        Wolof,

        /// <summary>
        /// コーサ語
        /// </summary>
        Xhosa,

        /// <summary>
        /// サポテク語
        /// </summary>
        Zapotec,

        /// <summary>
        /// ジャワ語
        /// </summary>
        Javanese,

        /// <summary>
        /// ナイジェリア・ピジン語
        /// </summary>
        PidginNigeria,

        /// <summary>
        /// オック語
        /// </summary>
        Occitan,

        /// <summary>
        /// マン島語
        /// </summary>
        Manx,

        /// <summary>
        /// トク・ピシン語
        /// </summary>
        TokPisin,

        /// <summary>
        /// ビスラマ語
        /// </summary>
        Bislama,

        /// <summary>
        /// ヒリガイノン語
        /// </summary>
        Hiligaynon,

        /// <summary>
        /// カパンパガン語
        /// </summary>
        Kapampangan,

        /// <summary>
        /// バリ語
        /// </summary>
        Balinese,

        /// <summary>
        /// ビコル語
        /// </summary>
        Bikol,

        /// <summary>
        /// イロカノ語
        /// </summary>
        Ilocano,

        /// <summary>
        /// マドゥラ語
        /// </summary>
        Madurese,

        /// <summary>
        /// ワライ語
        /// </summary>
        Waray,

        /// <summary>
        /// ラテン・セルビア語
        /// </summary>
        LatinSerbian,

        /// <summary>
        /// ラテン語
        /// </summary>
        Latin,

        /// <summary>
        ///  ラトビア語
        /// </summary>
        Latvian,

        /// <summary>
        ///  ヘブライ語
        /// </summary>
        Hebrew,

        /// <summary>
        ///  CMC7
        /// </summary>
        CMC7,

        /// <summary>
        /// E13B
        /// </summary>
        E13B,

        /// <summary>
        /// Alphanumeric OCR-A
        /// </summary>
        AlphanumericOCRA1,

        /// <summary>
        /// Eurobanking OCR-A
        /// </summary>
        EurobankingOCRA1,

        /// <summary>
        /// Numeric OCR-A
        /// </summary>
        NumericOCRA1,

        /// <summary>
        /// Alphanumeric OCR-B
        /// </summary>
        AlphanumericOCRB1,

        /// <summary>
        /// Eurobanking OCR-B
        /// </summary>
        EurobankingOCRB1,

        /// <summary>
        /// Numeric OCR-B
        /// </summary>
        NumericOCRB1,

        /// <summary>
        /// エスペラント語
        /// </summary>
        Esperanto,

        /// <summary>
        /// マルタ語
        /// </summary>
        Maltese,

        /// <summary>
        /// ズールー語
        /// </summary>
        Zulu,

        /// <summary>
        /// アファーン・オロモ語
        /// </summary>
        Afaan,

        /// <summary>
        /// アストゥリアス語
        /// </summary>
        Asturian,

        /// <summary>
        /// ラテン・アゼルバイジャン語
        /// </summary>
        LatinAzeri,

        /// <summary>
        /// ルバ語
        /// </summary>
        Luba,

        /// <summary>
        /// パピアメント語
        /// </summary>
        Papamiento,

        /// <summary>
        /// タタール語
        /// </summary>
        Tatar,

        /// <summary>
        /// トルクメン語
        /// </summary>
        Turkmen,

        /// <summary>
        /// ウェールズ語
        /// </summary>
        Welsh,

        /// <summary>
        /// アラビア語
        /// </summary>
        Arabic,

        /// <summary>
        /// ペルシア語
        /// </summary>
        Farsi,

        /// <summary>
        /// メキシコ語
        /// </summary>
        Mexican,

        /// <summary>
        /// ラテン・ボスニア語
        /// </summary>
        LatinBosnian,

        /// <summary>
        /// キリル・ボスニア語
        /// </summary>
        CyrillicBosnian,

        /// <summary>
        /// モルドバ語
        /// </summary>
        Moldovan,

        /// <summary>
        /// スイスドイツ語
        /// </summary>
        SwitzerlandGerman,

        /// <summary>
        /// テト語
        /// </summary>
        Tetum,

        /// <summary>
        /// カザフ語
        /// </summary>
        Kazakh,

        /// <summary>
        /// キリル・モンゴル語
        /// </summary>
        CyrillicMongolian,

        /// <summary>
        /// ラテン・ウズベク語
        /// </summary>
        LatinUzbek,

        /// <summary>
        /// アルファベット
        /// </summary>
        Alphabet,

        /// <summary>
        /// 仮名
        /// </summary>
        Kana
    }
}
