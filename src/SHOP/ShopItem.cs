/*
 * Holds one in-app shop product for the shop UI: its ID, price, purchase limit and count, icon
 * sprite name, title, explanation text and the list of Item entries it grants. It is built either
 * from explicit values or from a JSON node whose ID, PossBuyCount, CharacterBuyCount, Price,
 * SpriteName and Items keys are read. The JSON path derives the sprite and the title from the
 * SpriteName key through two lookup tables, and the explanation from the ID through a third. The
 * title and explanation tables pick Korean or English text by the device language. Display code
 * then reads the product through the getters and the public fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

namespace SHOP
{
    /// <summary>
    /// 인앱 리스트에 나오는 한 상품에 대한 정보를 가진 클래스, 정보를 가지고 있고 getter을 가진다.
    /// </summary>
    public class ShopItem
    {
        string itemID;                                  // 샵별로 구분하는 ID
        string SpriteName;                              // 구입하기 전에 아이템 아이콘에 표시할 Sprite 이름
        string TitleName;						        // 구입하기 전에 아이템 타이틀명에 표시할 Text
        public int MaxCount;                            // 구입 가능 횟수
        public int CurCount;                            // 현재까지 구매한 횟수
        int Price;                                      // 구입할 가격
        /// <summary>
        /// Every constructor assigns a fresh list, so it is non-null after construction; as a
        /// public field it can still be replaced later, which the List getter guards against.
        /// </summary>
        public List<Item> ItemList;                     // 받은 아이템 리스트
        public string Explanation;                      // 상품 설명 텍스트

        /// <summary>
        /// One entry of a pack's "Items" list: its name, pack item type (e.g. costumeset) and count.
        /// </summary>
        public class Item
        {
            public string ItemName;
            public string ItemType;
            public int ItemCount;

            public Item(string itemName, string itemType, int itemCount)
            {
                ItemName = itemName;
                ItemType = itemType;
                ItemCount = itemCount;
            }
        }

        /// <summary>
        /// Copies the given list into a new List, so later adds or removes on the caller's list do
        /// not change this product, though the Item objects themselves are shared. TitleName and
        /// Explanation stay null here, unlike in the JSON constructor. A null items argument makes
        /// the List copy constructor throw ArgumentNullException.
        /// </summary>
        public ShopItem(string id,
            int maxcount,
            int curCount,
            int price,
            string _spritename,
            List<Item> items)
        {
            itemID = id;
            MaxCount = maxcount;
            CurCount = curCount;
            Price = price;
            SpriteName = _spritename;
            ItemList = new List<Item>(items);
        }

        /// <summary>
        /// The string fields take JSONNode.ToString() of each key, and the integer fields take
        /// AsInt.
        /// </summary>
        public ShopItem(JSONNode jsonData)
        {
            itemID = jsonData["ID"].ToString();
            MaxCount = jsonData["PossBuyCount"].AsInt;
            CurCount = jsonData["CharacterBuyCount"].AsInt;
            Price = jsonData["Price"].AsInt;
            // Sprite and title both come from the same SpriteName key. For example, "OPEN 400 Dia"
            // gives the sprite "Gem 02b" and, on a non-Korean device, the text "Event 400 + 100
            // Diamond", which is then passed to Localization.Localize. Names outside the tables
            // pass through unchanged.
            SpriteName = ItemSpriteName(jsonData["SpriteName"].ToString());
            TitleName = Localization.Localize(ItemName(jsonData["SpriteName"].ToString()));
            // Reads itemID, so this line must stay after the itemID assignment at the top; an
            // unknown ID yields an empty string.
            Explanation = GetExplanation(itemID);
            ItemList = new List<Item>();

            // Builds one Item per element of the Items array, reading ItemName, ItemType and
            // ItemCount from each element; an Items array with no elements leaves ItemList empty.
            for (int i = 0; i < jsonData["Items"].Count; i++)
            {
                Item added = new Item(jsonData["Items"][i]["ItemName"].ToString(), 
                    jsonData["Items"][i]["ItemType"].ToString(), 
                    jsonData["Items"][i]["ItemCount"].AsInt);
                ItemList.Add(added);
            }
        }

        /// <summary>
        /// Sets only ItemList. The ID and text fields stay null and the counts and price stay zero
        /// until assigned, so anything reading m_SpriteName or m_TitleName gets null.
        /// </summary>
        public ShopItem()
        {
            ItemList = new List<Item>();
        }

        /// <summary>
        /// Product ID that ShopNoticeScreen passes to IAPManager.BuyProductID when the player buys.
        /// </summary>
        public string m_ItemID
        {
            get
            {
                return itemID;
            }
        }

        /// <summary>
        /// Integer price that ShopNoticeScreen shows after the localized Buy label.
        /// </summary>
        public int m_Price
        {
            get
            {
                return Price;
            }
        }

        /// <summary>
        /// 이미 구매한 상품인지 체크하는 함수
        /// </summary>
        public bool IsPuchase
        {
            get
            {
                // True once at least one purchase is recorded; it ignores MaxCount, so a product
                // at CurCount 1 of MaxCount 5 already counts as purchased.
                return CurCount > 0;
            }
        }

        /// <summary>
        /// 아이템 아이콘에 표시할 Sprite 이름을 반환하는 함수
        /// </summary>
        public string m_SpriteName
        {
            get
            {
                return SpriteName;
            }
        }

        /// <summary>
        /// 구매 횟수를 문자열로 반환하는 함수
        /// </summary>
        public string PuchaseCountString
        {
            get
            {
                // Example: CurCount 2 and MaxCount 5 give the localized "Number of purchases" text
                // followed by " (2/5)". The counts are not clamped, so values past MaxCount print
                // as they are.
                return string.Format("{0} ({1}/{2})", Localization.Localize("Number of purchases"), CurCount, MaxCount);
            }
        }

        public string m_TitleName
        {
            get
            {
                return TitleName;
            }
        }

        /// <summary>
        /// 아이템들을 돌면서 하나씩 반환하는 함수
        /// </summary>
        public IEnumerable<Item> List
        {
            get
            {
                // Yields nothing when ItemList is null or empty. The checks run lazily when
                // iteration starts, and changing the list during a foreach over it makes the
                // List<T> enumerator throw.
                if (ItemList == null)
                    yield break;

                if (ItemList.Count < 1)
                    yield break;

                foreach (Item item in ItemList)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Maps a raw SpriteName value to a display title before localization. Only the six plain
        /// and six OPEN diamond names are known. A Korean device language picks the Korean text and
        /// any other language the English text, and any other name is returned unchanged.
        /// </summary>
        private string ItemName(string Name)
        {
            bool Check = Application.systemLanguage == SystemLanguage.Korean;
            switch (Name)
            {
                case "120 Dia":
                    return Check ? "120 다이아" : "120 Diamond";
                case "200 Dia":
                    return Check ? "200 다이아" : "200 Diamond";
                case "400 Dia":
                    return Check ? "400 다이아" : "400 Diamond";
                case "1200 Dia":
                    return Check ? "1200 다이아" : "1200 Diamond";
                case "2000 Dia":
                    return Check ? "2000 다이아" : "2000 Diamond";
                case "4000 Dia":
                    return Check ? "4000 다이아" : "4000 Diamond";

                // OPEN names add a bonus amount to the title; for example, "OPEN 1200 Dia" becomes
                // 1200 + 350. The bonus amounts match those in the gem.event explanation texts.
                case "OPEN 120 Dia":
                    return Check ? "이벤트 120 + 10 다이아" : "Event 120 + 10 Diamond";
                case "OPEN 200 Dia":
                    return Check ? "이벤트 200 + 20 다이아" : "Event 200 + 20 Diamond";
                case "OPEN 400 Dia":
                    return Check ? "이벤트 400 + 100 다이아" : "Event 400 + 100 Diamond";
                case "OPEN 1200 Dia":
                    return Check ? "이벤트 1200 + 350 다이아" : "Event 1200 + 350 Diamond";
                case "OPEN 2000 Dia":
                    return Check ? "이벤트 2000 + 800 다이아" : "Event 2000 + 800 Diamond";
                case "OPEN 4000 Dia":
                    return Check ? "이벤트 4000 + 2000 다이아" : "Event 4000 + 2000 Diamond";
                default:
                    return Name;

            }
        }

        /// <summary>
        /// Chooses the icon sprite for diamond products. Each sprite is shared by two tiers: 120
        /// and 200 use Gem 02a, 400 and 1200 use Gem 02b, and 2000 and 4000 use Gem 02c. Each OPEN
        /// name uses the same sprite as its plain name. Any other name is kept as the sprite name.
        /// ShopNoticeScreen loads names containing "Gem" from the item mall bundle and all others
        /// from the IAP bundle.
        /// </summary>
        private string ItemSpriteName(string Name)
        {
            switch (Name)
            {
                case "120 Dia":
                case "OPEN 120 Dia":
                    return "Gem 02a";
                case "200 Dia":
                case "OPEN 200 Dia":
                    return "Gem 02a";
                case "400 Dia":
                case "OPEN 400 Dia":
                    return "Gem 02b";
                case "1200 Dia":
                case "OPEN 1200 Dia":
                    return "Gem 02b";
                case "2000 Dia":
                case "OPEN 2000 Dia":
                    return "Gem 02c";
                case "4000 Dia":
                case "OPEN 4000 Dia":
                    return "Gem 02c";
                default:
                    return Name;

            }
        }

        /// <summary>
        /// Returns the explanation shown for a product ID, choosing Korean or English by the device
        /// language. The texts use \n line breaks and &lt;color&gt; tags, which ShopNoticeScreen
        /// renders by enabling rich text.
        /// </summary>
        private string GetExplanation(string id)
        {
            bool Check = Application.systemLanguage == SystemLanguage.Korean;

            switch (id)
            {
                case "legendsofastra.pack.01":
                    return Check ?
                        "1일 지급 다이아 20\n지급 일 수 : 30일\n출석 시 우편함을 통하여 수령하실 수 있습니다.\n<color=red> * 1달에 1번 구매 가능한 패키지 입니다.</color>" :
                        "1 day payment diamond 20\nDays to pay: 30 days\nYou can receive it by mail at the time of attendance.\n<color=red> * This package is available once a month.</color>";
                case "legendsofastra.pack.02":
                    return Check ?
                        "[기능성 물약] 경험치 증가 물약 : 5 개\n[기능성 물약] 골드 획득량 증가 물약 : 5개\n열쇠 : 50개\n<color=red> * 캐릭터 마다 총 5회 구매 가능합니다.</color>" :
                        "[Functional Potion] EXP increased Potion: 5\n[Functional Potion] Gold Increased Potion Potion: 5\nKeys: 50\n<color=red>* You can purchase 5 times for each character.</color>";
                case "legendsofastra.pack.03":
                    return Check ?
                        "골드: 5,000,000\n다이아몬드: 200\n<color=red> * 1달에 1번 구매 가능한 패키지 입니다.</color>" :
                        "Gold: 5,000,000\nDiamond: 200\n<color=red> * This package is available once a month.</color>";
                case "legendsofastra.pack.04":
                    return Check ?
                        "구매 즉시 1,000다이아 지급\n10렙 달성 시 : 100다이아 지급\n20렙 달성 시 : 200다이아 지급\n30렙 달성 시 : 200다이아 지급\n40렙 달성 시 : 300다이아 지급\n50렙 달성 시 : 300다이아 지급\n60렙 달성 시 : 400다이아 지급\n<color=red> * 캐릭터 당 1회 구매 가능 </color>" :
                        "1,000 dia payments immediately upon purchase\nAt the time of completing 10 rep: 100 diamonds\nAt the time of completing 20 rep: 200 diamonds\nAt the time of completing 30 rep: 200 diamonds\nAt the time of reaching 40 rep: 300 diamonds\nAt the time of completing 50 rep: 300 diamonds\nAt the time of attaining 60 rep: 400 diamonds\n<color=red>* Can be purchased once per character</color>";
                case "legendsofastra.pack.05":
                    return Check ?
                        "무기 : 브로드 스워드\n상의 : 모험가의 상의(남) or 기병의 상의(여)\n하의 : 모험가의 하의(남) or 기병의 치마(여)\n장갑 : 모험가의 건틀렛(남) or 기병의 건틀렛(여)\n신발 : 모험가의 신발(남) or 기병의 신발(여)\n<color=red> * 캐릭터 당 1회 구매 가능</color>\n" :
                        "Weapon: Broad Sword\nTop: adventurer top (male) or trooper top (female)\nPants (or skirt): Adventurer bottom (male) or cavalry skirt (female)\nGloves: Adventurer Gauntlet (male) or Cavalry Gauntlet (female)\nShoes: adventurer shoes (male) or horseman shoes (female)\n<color=red> * Can be purchased once per character</color>";
                case "legendsofastra.pack.06":
                    return Check ?
                        "강화된 철광석 : 20개\n강화된 미스릴 : 20개\n강화된 오리하르콘 : 10개\n빛의 결정 : 300개\n어성초 : 200개\n백년백화 : 50개" :
                        "Enhanced Iron Ore: 20\nEnhanced Mithril: 20\nEnhanced Orichalcans: 10\nDetermination of light: 300\n200 strains\n100 years Whitepapers: 50\n";
                case "legendsofastra.pack.07":
                    return Check ?
                        "선택형 에볼루션 스톤 박스 : 5개\n<color=red> * 캐릭터 마다 1달에 5번 구매 가능한 패키지 입니다.</color>" :
                        "Optional Evolution Stone Box: 5\n <color=red> * This is a package that can be purchased 5 times a month for each character.</color>";
                case "legendsofastra.pack.08":
                    return Check ?
                        "스태미너 : 800개\n골드 : 500,000\n <color=red>* 캐릭터 마다 매 주 1회 구매 가능합니다.</color>" :
                        "Stamina: 800\nGold: 500,000\n<color=red> * Each character can be purchased once a week.</color>";
                case "legendsofastra.pack.09":
                    return Check ?
                        "목걸이 옵션 변경 주문서 : 5장\n반지 옵션 변경 주문서 : 10장\n다이아 : 500\n<color=red> * 캐릭터 마다 매월 1회 구매 가능한 패키지 입니다.</color>" :
                        "Necklace Option Change Order: 5\nRing Option Change Order: 10\nDiamond: 500\n<color=red> * This package is available once per month for each character.</color>";
                case "legendsofastra.pack.10":
                    return Check ?
                        "궁극 강화 주문서 : 10장\n실드 : 10개\n다이아 : 1,000\n<color=red> * 캐릭터 매월 1회 구매 가능한 패키지 입니다.</color>" :
                        "Ultimate Strengthening Order Form: 10 sheets\nShields: 10\nDiamond: 1,000\n<color=red> * Character This package is available once a month.</color>";
                case "legendsofastra.gem.event.01":
                    return Check ?
                        "런칭 이벤트! \n 첫 구매시 다이아몬드 10 개를 <color=red>더!</color>드립니다." :
                        "Open event!\nWe will give you a + 10 diamond on your first purchase.";
                case "legendsofastra.gem.event.02":
                    return Check ?
                        "런칭 이벤트! \n 첫 구매시 다이아몬드 20 개를 <color=red>더!</color>드립니다." :
                        "Open event!\nWe will give you a + 20 diamond on your first purchase.";
                case "legendsofastra.gem.event.03":
                    return Check ?
                        "런칭 이벤트! \n 첫 구매시 다이아몬드 100 개를 <color=red>더!</color>드립니다." :
                        "Open event!\nWe will give you a + 100 diamond on your first purchase.";
                case "legendsofastra.gem.event.04":
                    return Check ?
                        "런칭 이벤트! \n 첫 구매시 다이아몬드 350 개를 <color=red>더!</color>드립니다." :
                        "Open event!\nWe will give you a + 350 diamond on your first purchase.";
                case "legendsofastra.gem.event.05":
                    return Check ?
                        "런칭 이벤트! \n 첫 구매시 다이아몬드 800 개를 <color=red>더!</color>드립니다." :
                        "Open event!\nWe will give you a + 800 diamond on your first purchase.";
                case "legendsofastra.gem.event.06":
                    return Check ?
                        "런칭 이벤트! \n 첫 구매시 다이아몬드 2,000 개를 <color=red>더!</color>드립니다." :
                        "Open event!\nWe will give you a + 2,000 diamond on your first purchase.";
                // Unknown IDs return an empty string, which ShopNoticeScreen treats as having no
                // explanation.
                default:
                    return string.Empty;
            }
        }
    }
}
