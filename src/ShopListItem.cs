/*
 * Drives one row of a shop list, showing an inventory item's title, description, price, rank icon
 * and five-segment progress gauge, and dressing the row as locked, buyable or upgradable.
 * setItemData is the entry point: it binds the item once, applies its shop state, and the refresh
 * methods later re-read the bound item on demand. An animated progress change sets flags that
 * Update turns into a fade-in of the lit overlay segments and highlighted icons, a sparkle burst
 * at the highest lit segment with a decaying shake, and then a fade-out. A button press goes
 * through the parent shop script: select the row, check animation, upgrade speed and credits, then
 * buy or upgrade and play a delayed sound taken from the SoundsDelays tables by current level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Awake dereferences the gauge objects, selectors and button text without null checks, so those
/// public fields must be assigned on the row before it wakes.
/// </summary>
public class ShopListItem : MonoBehaviour
{
    public GameObject gauge_dmg;
    public GameObject gauge_weight;
    public GameObject gauge_speed;
    public GameObject gauge_main_level;
    public GameObject gauge_main_level_overlay;
    public GameObject equipped_icon;
    public tk2dTextMesh price;
    public tk2dSprite level_icon;
    public tk2dSprite level_icon_highlighted;
    public tk2dSprite vykricnik_icon;
    public tk2dSprite main_icon;
    public tk2dSprite main_icon_highlighted;
    public tk2dTextMesh upgradeButtonText;
    public GameObject upgradeButton;
    public tk2dTextMesh itemDescription;

    /// <summary>
    /// Used as a per-second rate multiplied by Time.deltaTime; at 60 fps that is about 0.067, so
    /// each frame of shake decay keeps roughly 93% of the remaining amplitude.
    /// </summary>
    const float shakingSpeed = 4f;

    InventoryItem itemData;

    /// <summary>
    /// Static and shared by every row; it goes up once each time a row binds its first item.
    /// </summary>
    public static int upgradeItemCounter;

    /// <summary>
    /// Filled in Awake from children whose names start with "tile_" and sorted by name, so index i
    /// is the i-th segment; the loops read indexes 0 to GAUGE_MAIN_LEVEL_PROGRESS_PARTS_COUNT - 1,
    /// so each list needs at least that many entries.
    /// </summary>
    private List<tk2dSprite> gauge_main_level_progress_parts;
    private List<tk2dSprite> gauge_main_level_progress_parts_overlay;

    public tk2dSprite selector_left;
    public tk2dSprite selector_right;

    int new_main_level_progress = -1;
    int new_dmg_level = -1;
    int new_weight_level = -1;
    int new_speed_level = -1;

    /// <summary>
    /// -1 means no rank is shown, which setMainLevel maps to the icon_rank_0 sprite.
    /// </summary>
    int current_main_level;
    int current_dmg_level = 0;
    int current_weight_level = 0;
    int current_speed_level = 0;
    int current_main_level_progress = 0;
    /// <summary>
    /// Highest overlay index lit since the last sparkle burst; -1 means none, and startParticles
    /// resets it after using it as the burst position.
    /// </summary>
    int lastUpgradedIdx = -1;

    private static String GAUGE_PART_DMG_ON = "upgrdII_1";
    private static String GAUGE_PART_DMG_OFF = "upgrdII_1_1";
    private static String GAUGE_PART_DMG_NEW = "upgrdII_II_1";

    private static String GAUGE_PART_WEIGHT_ON = "upgrdII_2";
    private static String GAUGE_PART_WEIGHT_OFF = "upgrdII_2_2";
    private static String GAUGE_PART_WEIGHT_NEW = "upgrdII_II_2";

    private static String GAUGE_PART_SPEED_ON = "upgrdII_3";
    private static String GAUGE_PART_SPEED_OFF = "upgrdII_3_3";
    private static String GAUGE_PART_SPEED_NEW = "upgrdII_II_3";

    
    public static int GAUGE_PARTS_COUNT = 10;
    /// <summary>
    /// Number of segments the progress and overlay loops walk over.
    /// </summary>
    public static int GAUGE_MAIN_LEVEL_PROGRESS_PARTS_COUNT = 5;

    /// <summary>
    /// Static and so shared by all rows, but every use first reassigns it from the current row's
    /// own component.
    /// </summary>
    static ChangeGraphicsToDIsabled changeToDisabledScript;

    ShopScript parent;

    bool show_vykricnik = false;

    GameObject sparkleParticlesGO;
    ParticleSystem sparkleParticles;

    /// <summary>
    /// Set from setMainLevel's anim flag, it decides whether the highlighted icons fade and shake
    /// with the gauge; cleared when the fade-out ends.
    /// </summary>
    bool highlightMainLevelIcon = false;

    /// <summary>
    /// animateProgressEffect gates Update's fade, animationProgressEffectRevealing selects the
    /// fade-in or fade-out phase, progressEfectAlpha runs from 0 to 1, and animVelocity is the
    /// velocity SmoothDamp keeps between frames.
    /// </summary>
    bool animateProgressEffect = false;
    bool animationProgressEffectRevealing = true;
    float progressEfectAlpha = 0f;
    float animVelocity;

    /// <summary>
    /// Offset currently applied to the gauge; Update subtracts it before adding a new one, so the
    /// gauge wanders around its rest position instead of drifting.
    /// </summary>
    float shakingX;
    float shakingY;
    float maxShaking;
    bool shaking = false;
    float shakeIntensity;

    /// <summary>
    /// Four slots, in order: main icon, highlighted main icon, rank icon, highlighted rank icon.
    /// </summary>
    float[] mainLevel_shakingX = new float[4];
    float[] mainLevel_shakingY = new float[4];
    float[] mainLevel_maxShaking = new float[4];

    void Awake()
    {
        gauge_main_level_progress_parts = new List<tk2dSprite>();
        gauge_main_level_progress_parts_overlay = new List<tk2dSprite>();
        fillListWithChildren(this.gauge_main_level, gauge_main_level_progress_parts, "tile_");
        fillListWithChildren(this.gauge_main_level_overlay, gauge_main_level_progress_parts_overlay, "tile_");
        // Sorting by name text gives segment order only while names compare in that order;
        // multi-digit numbers such as tile_10 would sort before tile_2.
        gauge_main_level_progress_parts.Sort(
            delegate(tk2dSprite a, tk2dSprite b) {
                return a.name.CompareTo(b.name);
            }
        );
        gauge_main_level_progress_parts_overlay.Sort(
            delegate(tk2dSprite a, tk2dSprite b) {
                return a.name.CompareTo(b.name);
            }
        );


        // Selectors start hidden; refreshSelected shows them only on the selected row.
        selector_left.gameObject.SetActive(false);
        selector_right.gameObject.SetActive(false);

        upgradeButtonText.text = LocalizationManager.Instance.GetText(LString.UPGRADE);

    }

    void Start()
    {
        // Highlighted icons are shown only while a progress animation runs.
        level_icon_highlighted.gameObject.SetActive(false);
        main_icon_highlighted.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both objects are dereferenced when an animated reveal completes, so this must be called
    /// before any animated progress change.
    /// </summary>
    public void setParticleSystem(GameObject _sparkleParticlesGO, ParticleSystem _sparkleParticles)
    {
        this.sparkleParticlesGO = _sparkleParticlesGO;
        this.sparkleParticles = _sparkleParticles;
    }

    /// <summary>
    /// Does nothing until setItemData has bound an item.
    /// </summary>
    public void refreshMainLevelProgressGauge(bool showAnim)
    {
        if (this.itemData != null)
        {
            setCurrentMainLevelProgress(itemData.getCurrentLevelProgress(), showAnim);
        }
            
    }

    public void refreshPrice()
    {
        if (this.itemData != null)
        {
            setPrice( this.itemData.getPriceOfUpgrade() );
        }
    }

    /// <summary>
    /// At level 0 the rank shown depends on the current level's shop state; at any higher level the
    /// item's level is shown directly, and the description is refreshed whenever an item is bound.
    /// </summary>
    public void refreshMainLevel(bool anim)
    {
        if (this.itemData != null)
        {
            if(this.itemData.getCurrentLevel() == 0)
            {
                if(this.itemData.stateOfCurrentLevelHasFlag(ItemShopState.Available))
                {
                    this.setMainLevel(-1, false);
                }
                if (this.itemData.stateOfCurrentLevelHasFlag(ItemShopState.Available | ItemShopState.Purchased))
                {
                    this.setMainLevel(this.itemData.getCurrentLevel(), anim);
                }
            }
            else
            {
                this.setMainLevel(this.itemData.getCurrentLevel(), anim);
            }
            this.itemDescription.text = this.itemData.getCurrentLevelText();
        }
    }

    /// <summary>
    /// The parent is replaced on every call, but the item is bound only on the first call; later
    /// calls with another item keep the old one and only refresh title, rank, gauge, selection and
    /// button.
    /// </summary>
    public void setItemData(InventoryItem theItem, ShopScript fromScript)
    {
        this.parent = fromScript;

        if(itemData == null)
        {
            itemData = theItem;
            itemData.setShopListItemParentObject( this );
            itemData.refreshIcons();
            ShopListItem.upgradeItemCounter++;

            itemDescription.text = itemData.getCurrentLevelText();

            // Locked is checked first, so a locked level never reaches the buy or upgrade
            // branches; it is greyed out, labelled locked, shows no progress or rank, and lists
            // the base price.
            if (itemData.stateOfCurrentLevelHasFlag(ItemShopState.Locked))
            {
                changeToDisabledScript = this.gameObject.GetComponent<ChangeGraphicsToDIsabled>();
                changeToDisabledScript.changeToDisabled(this.gameObject, ChangeGraphicsToDIsabled.defaultDisabledColor, false);

                upgradeButtonText.text = LocalizationManager.Instance.GetText(LString.LOCKED);
                setCurrentMainLevelProgress(-1, false);
                setMainLevel(-1, false);

                setPrice(itemData.getPriceOfBaseLevel());

                gauge_main_level_overlay.SetActive(false);
            }else if(itemData.stateOfCurrentLevelHasFlag(ItemShopState.Available) && !itemData.stateOfCurrentLevelHasFlag(ItemShopState.Purchased) ){
                changeToDisabledScript = this.gameObject.GetComponent<ChangeGraphicsToDIsabled>();
                changeToDisabledScript.changeToDisabled(this.gameObject, ChangeGraphicsToDIsabled.defaultDisabledColor, true);

                upgradeButtonText.text = LocalizationManager.Instance.GetText(LString.BUY);
                setCurrentMainLevelProgress(-1, false);
                setMainLevel(-1, false);

                setPrice(itemData.getPriceOfBaseLevel());

                gauge_main_level_overlay.SetActive(false);
            }else if(itemData.stateOfCurrentLevelHasFlag(ItemShopState.Available)){

                // Maxed when both the level and its progress are at their last index; for example,
                // with 15 levels and 5 progress parts per level this means level 2 and progress 4.
                if (itemData.getCurrentLevel() == itemData.levels / InventoryItem.levelProgressParts - 1 &&
                   itemData.getCurrentLevelProgress() == InventoryItem.levelProgressParts - 1)
                {
                    maxLevelReached();
                }
                else
                {
                    
                    setPrice(itemData.getPriceOfUpgrade());
                }
            }

            // The icon starts hidden on binding; only setShowVykricnik turns it on.
            setShowVykricnik(false);
        }

        // Needs a child named "title" that carries a tk2dTextMesh.
        this.gameObject.transform.FindChild("title").gameObject.GetComponent<tk2dTextMesh>().text = itemData.title;

        refreshMainLevel(false);
        refreshMainLevelProgressGauge(false);
        refreshSelected();

        // Only ever greys the button; setButtonGraphicsToEnabled is the way back.
        changeButtonToDisabledIfNeeded();
    }

    public void changeButtonToDisabledIfNeeded()
    {

        bool disableButtonGraphics = false;
        
        // Buying checks the base price; otherwise the upgrade price is checked only when a next
        // level exists and is available, and any other state leaves the button as it is.
        if (itemData.stateOfCurrentLevelHasFlag(ItemShopState.Available) && !itemData.stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
        {
            if (!X.i.hasCredits(itemData.getPriceOfBaseLevel()))
            {
                disableButtonGraphics = true;
            }
        }
        else if (itemData.stateOfUpgradeExists() && itemData.stateOfUpgradeHasFlag(ItemShopState.Available))
        {
            if (!X.i.hasCredits(itemData.getPriceOfUpgrade()))
            {
                disableButtonGraphics = true;
            }
        }

        if (disableButtonGraphics)
        {
            setButtonGraphicsToDisabled();
        }
    }

    /// <summary>
    /// Restores the row and relabels it as upgrade; refreshMainLevel(true) then animates the rank
    /// icon highlight.
    /// </summary>
    public void setGraphicsToEnabled()
    {
        if (itemData != null)
        {
            itemData.refreshIcons();
            changeToDisabledScript = this.gameObject.GetComponent<ChangeGraphicsToDIsabled>();
            changeToDisabledScript.changeToEnabled(this.gameObject, ChangeGraphicsToDIsabled.defaultDisabledColor);
            upgradeButtonText.text = LocalizationManager.Instance.GetText(LString.UPGRADE);
            gauge_main_level_overlay.SetActive(true);

        }
        
        refreshMainLevel(true);
        refreshSelected();
    }

    /// <summary>
    /// Greys the row with the same flag as the buy state but keeps the upgrade label, and refreshes
    /// the rank without animation.
    /// </summary>
    public void setGraphicsToDisabled()
    {
        if (itemData != null)
        {
            itemData.refreshIcons();
            changeToDisabledScript = this.gameObject.GetComponent<ChangeGraphicsToDIsabled>();
            changeToDisabledScript.changeToDisabled(this.gameObject, ChangeGraphicsToDIsabled.defaultDisabledColor, true);
            upgradeButtonText.text = LocalizationManager.Instance.GetText(LString.UPGRADE);
        }
        
        refreshMainLevel(false);
        refreshSelected();
    }

    /// <summary>
    /// Adds the greying component to the button on first use so the call works on buttons set up
    /// without one.
    /// </summary>
    public void setButtonGraphicsToDisabled()
    {
        if (itemData != null)
        {
            ChangeGraphicsToDIsabled changeToDisabledScript = this.upgradeButton.GetComponent<ChangeGraphicsToDIsabled>();
            if (changeToDisabledScript == null)
            {
                this.upgradeButton.AddComponent<ChangeGraphicsToDIsabled>();
                changeToDisabledScript = this.upgradeButton.GetComponent<ChangeGraphicsToDIsabled>();
            }
            changeToDisabledScript.changeToDisabled(this.upgradeButton, ChangeGraphicsToDIsabled.defaultDisabledColor);
        }
        
    }

    public void setButtonGraphicsToEnabled()
    {
        if (itemData != null)
        {
            itemData.refreshIcons();
            ChangeGraphicsToDIsabled changeToDisabledScript = this.upgradeButton.GetComponent<ChangeGraphicsToDIsabled>();
            if (changeToDisabledScript == null)
            {
                this.upgradeButton.AddComponent<ChangeGraphicsToDIsabled>();
                changeToDisabledScript = this.upgradeButton.GetComponent<ChangeGraphicsToDIsabled>();
            }
            changeToDisabledScript.changeToEnabled(this.upgradeButton, ChangeGraphicsToDIsabled.defaultDisabledColor);
        }
        
    }

    public void upgradeLocked()
    {
        upgradeButtonText.text = LocalizationManager.Instance.GetText(LString.LOCKED);
    }

    /// <summary>
    /// Replaces the price with a dash, since there is nothing left to pay for.
    /// </summary>
    public void maxLevelReached()
    {
        this.upgradeButtonText.text = LocalizationManager.Instance.GetText(LString.MAXED);
        this.price.text = "| -";
    }

    public void refreshSelected()
    {
        selector_left.gameObject.SetActive(ShopScript.selectedItem == this);
        selector_right.gameObject.SetActive(ShopScript.selectedItem == this);
    }

    public InventoryItem getItemData()
    {
        return this.itemData;
    }

    public void setTitle(string theTitle)
    {
        this.gameObject.transform.FindChild("title").gameObject.GetComponent<tk2dTextMesh>().text = "| " + theTitle;
    }
    
    public void setShowVykricnik(bool show)
    {
        show_vykricnik = show;
        this.vykricnik_icon.gameObject.SetActive(show_vykricnik);
    }

    /// <summary>
    /// The "n0" format groups thousands by the current culture and drops decimals, so 12500 shows
    /// as 12,500 under en-US.
    /// </summary>
    public void setPrice(int thePrice)
    {
        this.price.text = "| " + addLocalizedThousandSeparators(thePrice);
    }

    private string addLocalizedThousandSeparators(int value){
        return value.ToString("n0");
    }

    /// <summary>
    /// Walks immediate children only; a matching child without a tk2dSprite adds null to the list.
    /// </summary>
    void fillListWithChildren(GameObject obj, List<tk2dSprite> inputArray, String namePrefix)
    {
        foreach (Transform child in obj.transform)
        {
            if (child.name.StartsWith(namePrefix))
            {
                inputArray.Add(child.GetComponent<tk2dSprite>());
            }
        }
    } 

    /// <summary>
    /// The highlighted sprite name is the icon name plus "_highlighted"; it is always set but only
    /// made visible when asked, and otherwise keeps its current visibility.
    /// </summary>
    public void setIcon(String icon, bool enableHighlightedIcon)
    {
        this.main_icon.SetSprite( icon );
        if(enableHighlightedIcon){
            this.main_icon_highlighted.gameObject.SetActive(true);
        }
        this.main_icon_highlighted.SetSprite( icon+"_highlighted" );
    }

    /// <summary>
    /// Sprite names are offset by one, so -1 gives icon_rank_0 and level 0 gives icon_rank_1; the
    /// highlight appears only when animating and a real rank exists.
    /// </summary>
    private void setMainLevel(int lvl, bool anim)
    {
        highlightMainLevelIcon = anim;
        current_main_level = lvl;
        this.level_icon.SetSprite("icon_rank_" + (lvl+1));
        if (anim && (lvl + 1) != 0)
        {
            this.level_icon_highlighted.gameObject.SetActive(true);
            this.level_icon_highlighted.SetSprite("icon_rank_" + (lvl + 1) + "_highlighted");
        }
    }

    /// <summary>
    /// The value is stored even when drawing is skipped for locked and buyable rows; segments 0
    /// through lvl are on, so lvl 2 lights the first three of five and -1 lights none.
    /// </summary>
    private void setCurrentMainLevelProgress(int lvl, bool showAnim)
    {
        current_main_level_progress = lvl;

        if (itemData.stateOfCurrentLevelHasFlag(ItemShopState.Locked) || (itemData.stateOfCurrentLevelHasFlag(ItemShopState.Available) && !itemData.stateOfCurrentLevelHasFlag(ItemShopState.Purchased)))
        {
            return;
        }
        
        for (int i = 0; i < GAUGE_MAIN_LEVEL_PROGRESS_PARTS_COUNT; ++i)
        {
            if (i <= lvl)
            {
                gauge_main_level_progress_parts[i].SetSprite("main_upgrd_prog_" + (i + 1) + "_on");
            }
            else
            {
                gauge_main_level_progress_parts[i].SetSprite("main_upgrd_prog_" + (i + 1) + "_off");
            }    
        } 
        setCurrentMainLevelProgressForOverlay(lvl, showAnim);
    }

    /// <summary>
    /// Every overlay segment drops to alpha 0 and only the lit ones are enabled, so without
    /// animation they stay invisible; with animation Update raises their alpha from here.
    /// </summary>
    private void setCurrentMainLevelProgressForOverlay(int lvl, bool showAnim)
    {
        animateProgressEffect = showAnim;
        animationProgressEffectRevealing = true;
        progressEfectAlpha = 0f;
        for (int i = 0; i < GAUGE_MAIN_LEVEL_PROGRESS_PARTS_COUNT; ++i)
        {
            this.gauge_main_level_progress_parts_overlay[i].color = new Color(this.gauge_main_level_progress_parts_overlay[i].color.r, this.gauge_main_level_progress_parts_overlay[i].color.g, this.gauge_main_level_progress_parts_overlay[i].color.b, 0);
            if (i <= lvl)
            {
                this.gauge_main_level_progress_parts_overlay[i].enabled = true;
                if (i > lastUpgradedIdx)
                {
                    lastUpgradedIdx = i;
                }
            }
            else
            {
                this.gauge_main_level_progress_parts_overlay[i].enabled = false;
            }
        }
        if (highlightMainLevelIcon)
        {
            // The highlighted icons are shown at alpha 0 so the fade starts from invisible instead
            // of popping in.
            this.level_icon_highlighted.color = new Color(this.level_icon_highlighted.color.r, this.level_icon_highlighted.color.g, this.level_icon_highlighted.color.b, 0);
            this.level_icon_highlighted.gameObject.SetActive(true);

            this.main_icon_highlighted.color = new Color(this.main_icon_highlighted.color.r, this.main_icon_highlighted.color.g, this.main_icon_highlighted.color.b, 0);
            this.main_icon_highlighted.gameObject.SetActive(true);
        }
    }

    private void setNewMainLevelProgress(int lvl)
    {
        new_main_level_progress = lvl;
    }

    private void setNewLevelForDmgGauge(int lvl)
    {
        new_dmg_level = lvl;                     
    }

    private void setNewLevelForWeightGauge(int lvl)
    {
        new_weight_level = lvl;
    }

    private void setNewLevelForSpeedGauge(int lvl)
    {
        new_speed_level = lvl;
    }

    private void setEquipped(bool val)
    {
        this.equipped_icon.SetActive( val );
    }

    /// <summary>
    /// Each frame the gauge shake undoes its last offset, shrinks the amplitude, picks a new random
    /// offset in that range and applies it, stopping once the amplitude is at most 0.1; from an
    /// amplitude of 4.5 at 60 fps that takes about 55 frames.
    /// </summary>
    void Update()
    {
        if (shaking)
        {
            this.gauge_main_level.transform.Translate(-this.shakingX, -this.shakingY, 0);
            maxShaking = Mathf.Lerp(maxShaking, 0, shakingSpeed * Time.deltaTime);

            shakingX = UnityEngine.Random.Range(-maxShaking, maxShaking);
            shakingY = UnityEngine.Random.Range(-maxShaking, maxShaking);

            this.gauge_main_level.transform.Translate(shakingX, shakingY, 0);
            if (maxShaking <= 0.1f)
                shaking = false;
        }

        if (animateProgressEffect)
        {
            if (animationProgressEffectRevealing)
            {
                // With a smooth time of four frame lengths the reveal completes in a handful of
                // frames; crossing 0.98 snaps alpha to 1 and fires the sparkles and shake once
                // before switching to fade-out.
                progressEfectAlpha = Mathf.SmoothDamp(progressEfectAlpha, 1.0f, ref animVelocity, shakingSpeed * Time.deltaTime);
                if (progressEfectAlpha > 0.98f)
                {
                    animationProgressEffectRevealing = false;
                    progressEfectAlpha = 1f;
                    startParticles();
                }
            }
            else
            {
                // Fades at 3 per second of its remaining value; from 1 to below 0.01 takes about
                // 90 frames at 60 fps, then the highlights are hidden and the effect ends.
                progressEfectAlpha = Mathf.Lerp(progressEfectAlpha, 0f, 3 * Time.deltaTime);
                if (progressEfectAlpha < 0.01f)
                {
                    animateProgressEffect = false;
                    progressEfectAlpha = 0f;
                    highlightMainLevelIcon = false;
                    this.level_icon_highlighted.gameObject.SetActive(false);

                    this.main_icon_highlighted.gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < GAUGE_MAIN_LEVEL_PROGRESS_PARTS_COUNT; ++i)
            {
                // Disabled segments are the unlit ones and stay out of the fade.
                if (this.gauge_main_level_progress_parts_overlay[i].enabled)
                {
                    this.gauge_main_level_progress_parts_overlay[i].color = new Color(this.gauge_main_level_progress_parts_overlay[i].color.r, this.gauge_main_level_progress_parts_overlay[i].color.g, this.gauge_main_level_progress_parts_overlay[i].color.b, progressEfectAlpha);
                }
            }
            if (highlightMainLevelIcon)
            {
                this.level_icon_highlighted.color = new Color(this.level_icon_highlighted.color.r, this.level_icon_highlighted.color.g, this.level_icon_highlighted.color.b, progressEfectAlpha);

                this.main_icon_highlighted.color = new Color(this.main_icon_highlighted.color.r, this.main_icon_highlighted.color.g, this.main_icon_highlighted.color.b, progressEfectAlpha);

                // Icons share the gauge's shaking flag but only shake while the highlight is
                // active, each undoing its own previous offset before taking a new one.
                if (shaking)
                {
                    
                    this.main_icon.transform.Translate(-mainLevel_shakingX[0], -mainLevel_shakingY[0], 0);
                    this.main_icon_highlighted.transform.Translate(-mainLevel_shakingX[1], -mainLevel_shakingY[1], 0);

                    this.level_icon.transform.Translate(-mainLevel_shakingX[2], -mainLevel_shakingY[2], 0);
                    this.level_icon_highlighted.transform.Translate(-mainLevel_shakingX[3], -mainLevel_shakingY[3], 0);

                    for(int i=0; i<4; ++i)
                    {
                        this.mainLevel_maxShaking[i] = Mathf.Lerp(mainLevel_maxShaking[i], 0, shakingSpeed * Time.deltaTime);

                        this.mainLevel_shakingX[i] = UnityEngine.Random.Range(-mainLevel_maxShaking[i], mainLevel_maxShaking[i]);
                        this.mainLevel_shakingY[i] = UnityEngine.Random.Range(-mainLevel_maxShaking[i], mainLevel_maxShaking[i]);
                    }

                    this.main_icon.transform.Translate(mainLevel_shakingX[0], mainLevel_shakingY[0], 0);
                    this.main_icon_highlighted.transform.Translate(mainLevel_shakingX[1], mainLevel_shakingY[1], 0);

                    this.level_icon.transform.Translate(mainLevel_shakingX[2], mainLevel_shakingY[2], 0);
                    this.level_icon_highlighted.transform.Translate(mainLevel_shakingX[3], mainLevel_shakingY[3], 0);
                }
            }
        }
    }

    /// <summary>
    /// The gauge amplitude is drawn between the two arguments, while each icon gets its own
    /// starting amplitude between 5 and 7.
    /// </summary>
    private void startShake(float minIntensity, float _shakeIntensity)
    {
        maxShaking = UnityEngine.Random.Range(minIntensity, _shakeIntensity);

        for (int i = 0; i < 4; ++i)
        {
            mainLevel_maxShaking[i] = UnityEngine.Random.Range(5f, 7f);
        }

        shakeIntensity = _shakeIntensity;
        shaking = true;
    }

    private void startParticles()
    {
        // Relies on lastUpgradedIdx having been set by an earlier lit overlay, since it indexes
        // the overlay list.
        this.sparkleParticlesGO.transform.position = this.gauge_main_level_progress_parts_overlay[lastUpgradedIdx].transform.position;
        this.sparkleParticles.Play();
        lastUpgradedIdx = -1;
        startShake(4,5);
    }

    /// <summary>
    /// The coroutine runs on this component, so Unity stops it if the row is deactivated or
    /// destroyed before the delay ends.
    /// </summary>
    public void playSoundDelayed(String sound, float delay)
    {
        StartCoroutine(doPlaySoundDelayed(sound, delay));
    }

    System.Collections.IEnumerator doPlaySoundDelayed(String sound, float delay)
    {
        yield return new WaitForSeconds(delay);
        X.playSound(sound, 1);
    }

    /// <summary>
    /// A press first selects the row, then gives up while the shop animates; credits are removed
    /// before the parent buys or upgrades, and the buy branch plays its sound here while the
    /// upgrade branch plays none here.
    /// </summary>
    private void upgradeButtonClicked()
    {
        if (ShopScript.selectedItem != this)
        {
            parent.selectItem(this, false);
        }

        if (parent.animationIsPlaying())
        {
            return;
        }

        bool showMsgForLowSpeed = false;
        bool doBackFromConfirmBuy = false;

        if (itemData.stateOfCurrentLevelHasFlag(ItemShopState.Available) && !itemData.stateOfCurrentLevelHasFlag(ItemShopState.Purchased))
        {
            // Upgrade speeds below 100 show the low-torque message instead of spending credits.
            if (parent.getUpgradeSpeed(this) < 100)
            {
                showMsgForLowSpeed = true;
            }
            else
            {
                if (X.i.removeCredits(itemData.getPriceOfBaseLevel()))
                {

                    if (parent.getUpgradeSpeed(this) > 0)
                    {
                        playUpgradeSound(itemData);
                        parent.buyBaseItem(this);
                    }
                }
                else
                {
                    showMsgForLowSpeed = false;
                    // Failing to pay shows the not-enough-credits window and clears the low-speed
                    // flag so only one message appears.
                    parent.showSimpleTextWindow(LocalizationManager.Instance.GetText(LString.NOT_ENOUGHT_CREDITS), LocalizationManager.Instance.GetText(LString.BACK));
                }
            }
        }
        else if (itemData.stateOfUpgradeExists() && itemData.stateOfUpgradeHasFlag(ItemShopState.Available))
        {
            if (parent.getUpgradeSpeed(this) < 100)
            {
                showMsgForLowSpeed = true;
            }
            else
            {
                if (X.i.removeCredits(itemData.getPriceOfUpgrade()))
                {
                    if (parent.getUpgradeSpeed(this) > 0)
                    {
                        parent.upgradeItem(this);
                    }
                }
                else
                {
                    showMsgForLowSpeed = false;
                    parent.showSimpleTextWindow(LocalizationManager.Instance.GetText(LString.NOT_ENOUGHT_CREDITS), LocalizationManager.Instance.GetText(LString.BACK));
                }                
            }
        }

        if (showMsgForLowSpeed)
        {
            parent.showSimpleTextWindow(LocalizationManager.Instance.GetText(LString.TOO_LOW_TORQUE), LocalizationManager.Instance.GetText(LString.BACK));
        }
        // Every path except the early return ends here so the shop can refresh its buttons.
        parent.checkButtons();

    }

    /// <summary>
    /// The item's current level indexes the three-entry delay tables, so it must be 0, 1 or 2; item
    /// kinds or equip items not listed play nothing.
    /// </summary>
    public void playUpgradeSound(InventoryItem ii)
    {
        int level = (ii.getCurrentLevel());

        switch (ii.getType())
        {
            case X.InventoryItemType.Armor:
                switch (ii.getEquipItem())
                {
                    case X.EquipItem.Armor_Cabin:
                        playSoundDelayed("menu/lvl-armour", SoundsDelays.ARMOR_COCKPIT_SOUND_DELAY[level]); break;
                    case X.EquipItem.Armor_Wings:
                        playSoundDelayed("menu/lvl-armour", SoundsDelays.ARMOR_WINGS_SOUND_DELAY[level]); break;
                    case X.EquipItem.Armor_Motor:
                        playSoundDelayed("menu/lvl-armour", SoundsDelays.ARMOR_ENGINES_SOUND_DELAY[level]); break;
                }
                break;
            case X.InventoryItemType.Engine:
                playSoundDelayed("menu/lvl-engine", SoundsDelays.ENGINES_SOUND_DELAY[level]);
                break;
            case X.InventoryItemType.Mods:
                switch (ii.getEquipItem())
                { 
                    case X.EquipItem.Shields_Top: playSoundDelayed("menu/lvl-shield", SoundsDelays.SHIELD_TOP_SOUND_DELAY[level]); break;
                    case X.EquipItem.Shields_Front: playSoundDelayed("menu/lvl-shield", SoundsDelays.SHIELD_FRONT_SOUND_DELAY[level]); break;
                    case X.EquipItem.Shields_Edge: playSoundDelayed("menu/lvl-shield", SoundsDelays.SHIELD_ENGINE_SOUND_DELAY[level]); break;
                    case X.EquipItem.Magnet: playSoundDelayed("menu/lvl-shield", 0); break;
                }
                break;
            case X.InventoryItemType.WeaponPrimary:
            case X.InventoryItemType.WeaponSecondary:
                switch (ii.getEquipItem())
                {
                    case X.EquipItem.Minigun:
                        // At level 0 this weapon plays the buy sound, at higher levels the
                        // level-up sound.
                        if (level == 0)
                            playSoundDelayed("menu/weapon-buy", SoundsDelays.MAXIMUS_SOUND_DELAY[level]);
                        else
                            playSoundDelayed("menu/lvl-weapon-2", SoundsDelays.MAXIMUS_SOUND_DELAY[level]);
                        break;
                    case X.EquipItem.Plasma:
                        playSoundDelayed("menu/lvl-weapon", SoundsDelays.AVENGER_SOUND_DELAY[level]);
                        break;
                    case X.EquipItem.Laser:
                        if (level == 0)
                            playSoundDelayed("menu/weapon-buy", SoundsDelays.PROTECTOR_SOUND_DELAY[level]);
                        else
                            playSoundDelayed("menu/lvl-weapon-2", SoundsDelays.PROTECTOR_SOUND_DELAY[level]);
                        break;
                    case X.EquipItem.Rockets:
                        if (level == 0)
                            playSoundDelayed("menu/weapon-buy", SoundsDelays.HORNET_SOUND_DELAY[level]);
                        else
                            playSoundDelayed("menu/lvl-weapon", SoundsDelays.HORNET_SOUND_DELAY[level]);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Passes true where a button press passes false.
    /// </summary>
    public void shopListItemSelected()
    {
        parent.selectItem(this, true);
    }

}

/// <summary>
/// Delays in seconds before each upgrade sound plays, indexed by the item's current level.
/// </summary>
public class SoundsDelays
{
    public static float[] AVENGER_SOUND_DELAY = new float[] { 0.35f, 0.35f, 0.35f };
    public static float[] MAXIMUS_SOUND_DELAY = new float[] { 0, 0, 0 };
    public static float[] PROTECTOR_SOUND_DELAY = new float[] { 0, 0, 0 };
    public static float[] HORNET_SOUND_DELAY = new float[] { 0, 0, 0 };

    public static float[] SHIELD_TOP_SOUND_DELAY = new float[] { 0.52f, 0.52f, 0.5f };
    public static float[] SHIELD_FRONT_SOUND_DELAY = new float[] { 0.5f, 0.5f, 0.5f };
    public static float[] SHIELD_ENGINE_SOUND_DELAY = new float[] { 0.5f, 0.5f, 0.53f };

    public static float[] ENGINES_SOUND_DELAY = new float[] { 0, 0, 0 };

    public static float[] ARMOR_COCKPIT_SOUND_DELAY = new float[] { 1, 1, 1 };
    public static float[] ARMOR_WINGS_SOUND_DELAY = new float[] { 1, 1, 1 };
    public static float[] ARMOR_ENGINES_SOUND_DELAY = new float[] { 1, 1, 1 };

    public static float RESULT_SCREEN_MEDAL_DELAY = 0;
    public static float RESULT_SCREEN_SCORE_DELAY = 0;
}
