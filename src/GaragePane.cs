/*
 * Builds one garage display per car record into the horizontal scroll list when initialized, then
 * refreshes every display each time the pane is about to show.
 */
using UnityEngine;

public class GaragePane : Pane {

    private CarDataManager carDatas;

    public GarageCarDisplay[] carDisplays;
    public HorizontalScrollList scrollList;

    public override void Init() {
        scrollList.Init();

        carDatas = DataManager.Instance.carDataManager;

        carDisplays = new GarageCarDisplay[carDatas.Count];
        for (int i = 0; i < carDatas.Count; i++) {
            carDisplays[i] = GarageCarDisplay.Create();
            carDisplays[i].Load(carDatas[i], scrollList);

            scrollList.AddElement(carDisplays[i].transform);
        }
        base.Init();

        // Bounds are fitted only after all elements are added, so the scroll range covers the
        // whole list.
        scrollList.FitBoundsToLength();
    }

    protected override void WillShow() {
        base.WillShow();
        Refresh();
    }

    public override void Refresh() {
        for (int i = 0; i < carDisplays.Length; i++) {
            carDisplays[i].Refresh();
        }
    }
}
