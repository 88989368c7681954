/*
 * Generates bot leaderboard entries by drawing names at random from one static, comma-separated
 * pool and pairing each with a random score, and maps leagues to integer ids and back. m_usernames
 * is shared by every draw. Each call removes the name it returns, so names do not repeat until the
 * pool runs out and is rebuilt from USERNAMES. The CreateRandomPlayers overloads call CreatePlayer
 * once per player, and CreatePlayer calls the matching GetUsername overload. Names excluded in one
 * call stay out of the pool for later unfiltered calls until the next refill.
 */
using System.Collections.Generic;
using Assets.Main.TicTacToeGlow.src.app.screens.screen;
using UnityEngine;
using System.Linq;
using Assets.Main.TicTacToeGlow.src.app.screens;
using PlayerLeaderboardScore = Assets.Main.TicTacToeGlow.src.app.screens.screen.LeaderboardScreen.PlayerLeaderboardScore;
using LeaderboardScreen = Assets.Main.TicTacToeGlow.src.app.screens.screen.LeaderboardScreen;

namespace Assets.Main.TicTacToeGlow.src.game.leaderboard
{
    public static class LeaderboardHelper
    {
        const string USERNAMES = "Tryndamereee,Endless Grizzly,Angry bear,Black jaguar,BEST GAME EVER!!,hot dog,White Gorilla,Sk3leton,Ultra troll,Pinky demon,Sk1ller,Martin,SuperBanana,Cr3azy MAN,ABBY,Braxadaros,Westwooder,valver,Rocker,Diabol_RTS,Cypirian,Teodor Vranimus,I am BOSS,Cicina,Cuketa,MASTER,LordGrizWorld,Mephisto,KloBaSa,MiziSK,Boto,Gejmerqo,Evelyn,Ian,Enoras,Kerthias,Zumba De Lucco,Kitty,Terminator,Yuri,Potkolenky,GaBkO,Seno,Diablo,POOPS SKIN,Fasak,Grichard,Bubbla,BO636,Johny,Scorpion,SubZero,KingLeoric,Barbarian,Mamooth MK2,Hungry Snake,Chicken Honey,Needless Rat,Harmony Bandit,Strange DollStony,Chinchilla,Moose Beauty,Bad Joey,Mellow Deer,Baboon Mini,Green Seal,Kiddie Crunchy,Springbok Grim,Doctor Prisoner,The Mustang,Der Eagle,Gutsy Prisoner,Squirrel Itchy,Der Swallow,Lion Loose,Tough King,Colonel Lion,Doc Baron,Boy Mistress,Rusty Donkey,General Seal,Gipsy,Elmmat,Chaynt,Emrusk,Keloldo,Tebur,Darpack,Ghacha,Kalange,Gardrao,Cerelm,Umlina,Inegest,Tairili,Cergan,Qualang,Iseld,Burane,Droton,Nysbel,Honbeli,Perxon,Angash,Mabur,Enthale,Raktkel,Issrenth,Ightada,Warjgar,Aughkim,Enendo,Ermust,Tonil,Uskban,Nyhini,Deloph,Kinmild,Oughoc,Esseldi,Teage,Urnug,Anyq,Iaryn,Crapol,Cheyen,Sulccer,Taiss,Bohin,Hinkold,Nysque,Urnus,Saon,Zoar,Ryndos,Ormxser,Tinord,Chagar,Imther,Angha,Kinic,Therardy,Nust,Queysam,Irfald,Vesny,Untet,Rilok,Rache,Verenn,Myer,Inexis,Thad,Kelathi,Ormard,Kitas,Kalsnys,Tuenth,Eldmosy,Mosurr,Dentiay,Chamoro,Nysock,Cergar,Undal,Belcsay,Ranbel,Rothyk,Kaldyn,Lyebton,Dynust,Inees,Cerad,Imusk,Samnust,Vornard,Ismos,Issul,Veess,Yuryn,Perin,Quaim,Etosh,Chamath,Mosentha,Queim,Emryni,Arrbur,Skeluf,Issel,Schiss,Kalkali,Esstqua,Nalfend,Emadi,Honoso,Sersam,Tuskel,Rodosh,Ashir,Nion,Klork,Mok,Wunkwipe,Gum,Fumgult,Ghuntcheese,Gomph,Hoogpob,Clumph,Mulf,Clookbroog,Grumb,Fogbug,Puzz,Bog,Joltbruzz,Glelch,Thumph,Bumboog,Dooz,Nomphwimp,Pum,Gorkgrork,Bultung,Wolph,Doof,Pulfomph,Boof,Fog,Florkbolt,Blumphooz,Bumork,Duckkunk,Fumunt,Gholtfrunph,Wunb,Funt,Ponk,Poob,Brob,Felch,Borm,Munkunk,Glumb,Gokulf,Dumpin,Klub,Pomphnumb,Woronjolt,Gluckolph,Dogwook,Doobguck,Dook,Froronuzz,Funphead,Ghoofub,Fogub,Fluntgoof,Thidiotub,Bultfrolph,Fulf,Frormankle,Jobdook,Guntsnark,Molphkoob,Dub,Kluckdork,Guck,Boronwipe,Foog,Bongface,Ghultmeat,Huckbone,Bungmuck,Clonguzz,Boron,Bokhump,Dob,Nult,Fumgunph,Flolt,Dumpdunt,Moob,Clidiot,Bogklorm,Joobkuzz,Joofonk,Holphumb,Frongtwit,Ghoogdug,Ghoron,Korg,Kelchunb,Kooporon,Poof,Clelch,Gokbung,Dunphult,Florgorg,Muckwunk,Klook,Numbthump,Bult,Bungolph,Golph,Flug,Blomphblumph,Mulf,Book,Clum,Boltuzz,Clobgrung,Gump,Honkoo,Gump,Ghunb,Puzzbump,Munbpolt,Ghok,Hon'inga,Eng'ato,Os'bur,Issok't,Oneil'i,Augh'issu,Ild'usk,Os'iso,D'mosan,Orog'd,Ardoq'm,Tasaih'v,H'umild,An'nal,Os'old,Tor'orm,Chayf'b,Ser'et'op,A'echim,Ild'elda,Yeroegh'th,Dyn'is,Os'per,Rayien'e,Estiam'a,Skel'per,Wor'kal'er,An'aldi,On'ormy,Mos'ar'ak,Dynik'e,Kal'rayo,Wh'worund,Ran'ald'arr,Sm'keldyn,Draiq'i,Inain'p,Ver'kin,Z'turwar,Cha'taso,Tinich'o,Delirt'r,E'garsul,Ad'ton'unn,Nys'ori,Is'bur,Hinoes't,Os'say'eynt,Isiet'y,Sch'isvor,Ir'tia,Eniel'o,En'que'is,O'queeld,Im'ena,Endoz'll,Ler'orm'arr,Tan'shy'aynt,Pol'eng,Per'del,F'asrad,Ormird't,Anaick'a,Und'pol'aic,Honoult'r,Ny'umu,War'ough,Ang'ald'aet,J'sayusk,Om'enge,Usk'roda,Ardoit'e,Kaliel'nn,E'garenth,Echiec's,Anoert'st,Ny'cha,Hat'tine,Rad'tin'eit,J'rayen,Tin'bure,Z'umem,Engayd'k,Y'tiaden,U'rodque,Zh'enad,O'dyncha,Cha'tor,Im'cer,Tas'angu,Ildor'a,Str'garrod,Sn'esspol,Pol'orm,Tas'tin'yr,Rodeast'y,Lyeeup'i,C'vorban,Ing'vor,Ll'rakold,Hon'kime,Br'serum,Adierd'll,Wor'dra,Qua'ath,Dan'ther'eld,Ser'kima,Theraid'nd,I'rilum,Ll'garryn,E'kinkin,Rod'garo,Cha'ril,Tas'ban,Ild'agee,Im'end'ounn,Nal'ril,Umayld'o,Cheeil'n,Pol-tai'gayrt,Spnyuiy,Ooeeydrsht,Aeea,H-ight'oe,J'say'quaec,Oioialrtdm,Vltkroieau,Llbph,Qssq,Lsrph,Kaun'as-a,Iaeeoeyphchrrph,Lchrrsh,Thllvluoui,Rttdl,Trtlnt,Iuiaoo,Iaooeaenpssr,Eueaie,Y-ess-e,Nsltltuioeey,Eiaieau,Ooi,Lem'on'u,R'tai-elt,Wmdn,Ayouaee,Ouoieyphlld,Ale'tas-eeh,Ayaue,Sgpdeuiei,Eyaeiarcfn,Eeuay,Ldll,Uieieie,Euieaistgls,Rtghndrdouo,Ton'age-o,Ieeiaiee,Nngnn,Bur-shy-uic,Slkd,Dnrtkuioo,Lnnwk,Oeiae,Auyeaui,Ooeae,Ooiooea,Aeaieia,B-gar-peg,Aeuaooldzkn,Phsszgueeu,Lldknyu,Euiea,Sdtd,Ouaeioidltmm,Ghtrweeuiee,Aiaeuldsrr,Rrsndsaioiay,Ess-ad-ein,Eoeuoihldckn,Kphchpeaeau,Iououo,Ooiaiarsslm,Rtrrg,Rtntghg,S-cer-ey,Cuh-dan'jau,Eaiuooshskch,Cknnstaeo,Uiyee,Eaeiaulmndlt,Roth'tur-iq,Rltpnn,Cntllieei,Let-ess-au,Lkcrtoeiu,Euaooi,Rrdthn,Aiaeai,Mwllstaeeae,Eieaei,Keart-age'ois,Krrcklteoiy,Ler'et'si,Yoeoainmthgh,Lye'kal'foo,Aoiaeikdwf,Shdshrraioo,Yooay,Vncseuaeu,Ndplnd,Nnqsdeeay,V'lor-pierr,Rsscthaiey,Oieou,Bzhdaieeai,Aeirrndghd,Csphd,Eyiai,Wlsckeyoee,Dkly,Oouieey,Ooeeuau,Tord-roth'au,Eaouie,Aioae,Sbhshiae,R-em-muil,Yaey,Gtfst,Ndshneaouei,Trrknniaea,Oeoouy,Ylshlduiauia,Yllch,Dar-mor-ei,Nnldtss,Kinuv-dyn,Jiemage-tin,Nal-nyine,Cha-orm,Old-bur,Kin-inaor,Usk-samina,Ild-emtin,Elmet-ril,Achek-tin,Im-age,Sixit-end,Eng-ineel,Chreicsay-gha,Ryn-bansul,Whybale-on,Tur-ath,Hegem-ran,Oughurn-tur,Burach-pol,Ad-asend,Ar-kalid,Ack-enild,Tan-del,Steystor-mos,Del-usteld,Brouraw-tur,Delurt-en,Ust-angest,Sam-yer,Omuc-ris,Ther-ar,Joopash-tia,Skelylt-tur,Ess-lye,Achult-ad,Or-garund,Mopsul-per,Yer-nyhat,Quauch-bel,Lyedra-elm,Beluch-del,Finight-ang,Omque-den,Pol-ough,Teirenth-ser,Kel-rothut,Tan-queaph,Eld-waress,Dra-tin,Ack-it,Leren-eld,Bleipyer-ild,Ash-imosh,Ina-dra,Roth-tia,Verrad-os,Seyrcer-rad,Ale-on,Nyusk-ris,At-shygar,Enack-ban,Gar-issuc,Ustech-end,Nykim-im,Orim-elm,Mosid-orm,Stothon-kin,Ny-ranyt,Mor-tin,Ton-rodip,Os-kelem,Dan-ine,Kalal-ild,Ing-toneq,Anew-ild,Undit-say,Smianqua-ban,Eng-qua,Eng-tanil,Streuben-end,Burur-bel,Ummor-tan,Ran-turenn,Ech-urnant,Walny-war,Ackad-as,Hat-usknal,Hin-honing,Pol-it,Aw-kal,Polec-nal,Nopech-en,Serem-kim,Atiw-enth,Kin-beldan,Nusmos-ale,Denad-ath,Kinor-skel,Moedit-ina,Aughwor-er,Del-seril,Ton-belor,Sinir-war,Engar-kel,Kal-inewor,Ing-kal,Ackald-ard,Sheetend-bel,Ghaen-ess,Perek-mor,Vaeheld-ris,Shousom-gar,Ess-woryn,Seeltur-che,Tanoss-cha,Eng-ian,Lor-hin,Asheg-ess";
        /// <summary>
        /// Working pool built once from USERNAMES. Each draw shrinks it by one, and it is replaced
        /// by a fresh split when it is empty.
        /// </summary>
        private static List<string> m_usernames = USERNAMES.Split(',').ToList();

        /// <summary>
        /// Returns numberOfPlayers new entries, and a count of zero or less gives an empty list.
        /// Each entry takes the next name from the shared pool. A batch larger than what is left in
        /// the pool triggers a refill partway through, after which names from earlier in the same
        /// batch can come up again.
        /// </summary>
        public static List<PlayerLeaderboardScore> CreateRandomPlayers(int numberOfPlayers, int minScore, int maxScore)
        {
            List<PlayerLeaderboardScore> players = new List<PlayerLeaderboardScore>();

            for (int i = 0; i < numberOfPlayers; i++)
            {
                PlayerLeaderboardScore playerScore = CreatePlayer(minScore, maxScore);
                players.Add(playerScore);
            }

            return players;
        }

        /// <summary>
        /// As above, with bot names that none of excludeUsernames has.
        /// </summary>
        public static List<PlayerLeaderboardScore> CreateRandomPlayers(int numberOfPlayers, int minScore, int maxScore, List<string> excludeUsernames)
        {
            var players = new List<PlayerLeaderboardScore>();
            for (int i = 0; i < numberOfPlayers; i++)
            {
                // The same exclusion list is passed on every iteration, and GetUsername applies it
                // to the pool again each time.
                players.Add(CreatePlayer(excludeUsernames, minScore, maxScore));
            }
            return players;
        }

        /// <summary>
        /// Unity's integer Random.Range excludes its upper bound, so Score lies in
        /// minScore..maxScore-1. With minScore 100 and maxScore 200 the highest possible score is
        /// 199, and equal bounds always give minScore.
        /// </summary>
        public static PlayerLeaderboardScore CreatePlayer(int minScore, int maxScore)
        {
            string username = GetUsername();

            // Id is the name prefixed with "Bot ", so "Rocker" becomes "Bot Rocker", and two bots
            // drawn with the same name share an Id.
            return new PlayerLeaderboardScore
            {
                Username = username,
                Id = "Bot " + username,
                Score = Random.Range(minScore, maxScore),
            };
        }

        /// <summary>
        /// Builds the entry the same way as CreatePlayer(int, int), except that the name is drawn
        /// from the pool after every name in excludeUsernames has been removed from it.
        /// </summary>
        public static PlayerLeaderboardScore CreatePlayer(IEnumerable<string> excludeUsernames, int minScore, int maxScore)
        {
            // ToList copies the sequence once, so the Contains checks inside GetUsername's
            // RemoveAll run against a fixed list instead of enumerating excludeUsernames again for
            // each pooled name.
            string username = GetUsername(excludeUsernames.ToList());

            return new PlayerLeaderboardScore
            {
                Username = username,
                Id = "Bot " + username,
                Score = Random.Range(minScore, maxScore),
            };
        }

        /// <summary>
        /// Draws and removes one random name from the shared pool after dropping every name in
        /// excludeUsernames. If the exclusions cover every name in USERNAMES, the refilled pool
        /// stays empty and indexing it throws ArgumentOutOfRangeException. A null excludeUsernames
        /// throws at the Any call.
        /// </summary>
        public static string GetUsername(List<string> excludeUsernames)
        {
            if (excludeUsernames.Any())
            {
                // This removal changes the shared pool for good, so the excluded names also stay
                // out of later GetUsername() draws until a refill.
                m_usernames.RemoveAll(x => excludeUsernames.Contains(x));
            }

            // Refill happens after exclusion, when the pool is used up or the exclusions removed
            // every remaining name; the refilled pool leaves the excluded names out too.
            if (m_usernames.Count == 0)
            {
                m_usernames = USERNAMES.Split(',').ToList();
                m_usernames.RemoveAll(x => excludeUsernames.Contains(x));
            }

            // The upper bound is exclusive, so the index always falls within the list. With 5
            // names left it is 0 to 4.
            int randomIndex = Random.Range(0, m_usernames.Count);
            string name = m_usernames[randomIndex];

            // Removing the drawn name is what prevents repeats within one pass through the pool.
            m_usernames.RemoveAt(randomIndex);

            return name;
        }

        /// <summary>
        /// Unfiltered draw that refills the pool when it is empty, then picks and removes a random
        /// name. This refill restores every name, including any that an earlier filtered call
        /// removed.
        /// </summary>
        public static string GetUsername()
        {
            if (m_usernames.Count == 0)
            {
                m_usernames = USERNAMES.Split(',').ToList();
            }

            int randomIndex = Random.Range(0, m_usernames.Count);
            string name = m_usernames[randomIndex];

            m_usernames.RemoveAt(randomIndex);

            return name;
        }

        /// <summary>
        /// Maps each of the five named leagues to a fixed id from 9 to 13. Any other value gives 0,
        /// including NotSpecified, since it has no case here.
        /// </summary>
        public static int GetLeaderboarAchivmentId(LeaderboardLeague league)
        {
            switch (league)
            {
                case LeaderboardLeague.Bronze:
                    return 9;
                case LeaderboardLeague.Silver:
                    return 10;
                case LeaderboardLeague.Gold:
                    return 11;
                case LeaderboardLeague.Platinum:
                    return 12;
                case LeaderboardLeague.Diamond:
                    return 13;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Inverse of GetLeaderboarAchivmentId, mapping 9..13 back to Bronze..Diamond. Any other
        /// id, including 0, gives NotSpecified. A round trip through both methods returns the
        /// original league for the five named ones.
        /// </summary>
        public static LeaderboardLeague GetLeaderboarAchievmentLeague(int id)
        {
            switch (id)
            {
                case 9:
                    return LeaderboardLeague.Bronze;
                case 10:
                    return LeaderboardLeague.Silver;
                case 11:
                    return LeaderboardLeague.Gold;
                case 12:
                    return LeaderboardLeague.Platinum;
                case 13:
                    return LeaderboardLeague.Diamond;
                default:
                    return LeaderboardLeague.NotSpecified;
            }
        }
    }
}
