using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace VELDAVEL.PhotoEditor
{
    /// <summary>
    /// The level editor's two pictures. Step 1: a picture button opens the photo picker; the picked
    /// photo is shown for cutting, then cropped to the level picture size and saved as a PNG file.
    /// The first photo goes to both pictures until the other one is picked too. Step 2: the
    /// differences are marked on the AnswerBuild layer, and Save builds the level with LevelGen and
    /// uploads it.
    /// </summary>
    public class PhotoEditorGameArea : MonoBehaviour
    {
        public const string PIC_DIR = "EditorPics";

        [SerializeField]
        private ImageCrop upPicture;
        [SerializeField]
        private ImageCrop downPicture;
        [SerializeField]
        private Button upPicBtn;
        [SerializeField]
        private Button downPicBtn;

        private AnswerBuild answerBuild;

        /// <summary>
        /// The cropped picture files, up then down.
        /// </summary>
        private string[] picPaths = new string[2];

        private int selectingIndex;

        void Start()
        {
            // Marking waits until a photo is in.
            answerBuild = FindObjectOfType<AnswerBuild>();
            answerBuild.enabled = false;
            upPicBtn.onClick.AddListener(() => OnPicClick(0));
            downPicBtn.onClick.AddListener(() => OnPicClick(1));
            GameEvents.PicSelectionEvent.AddListener(OnPicSelected);
        }

        void OnDestroy()
        {
            GameEvents.PicSelectionEvent.RemoveListener(OnPicSelected);
        }

        /// <summary>
        /// Index 0 is the up picture, 1 the down one.
        /// </summary>
        public void OnPicClick(int index)
        {
            selectingIndex = index;
            PicSelectDialog.ShowDialog();
        }

        private void OnPicSelected(string path)
        {
            int index = selectingIndex;
            CutPicDialog.ShowDialog(path, texture => OnPicCut(index, texture));
        }

        private void OnPicCut(int index, Texture texture)
        {
            ImageCrop crop = GetPicture(index);
            crop.GetComponent<RawImage>().texture = texture;
            string dir = Application.persistentDataPath + "/" + PIC_DIR;
            Directory.CreateDirectory(dir);
            string savePath = dir + "/" + TimeUtil.GetCurrentUnixTimeStamp() + "_" + index + ".png";
            crop.Crop(savePath, ImageCrop.W, ImageCrop.H, path => OnPicCropped(index, texture, path));
        }

        private void OnPicCropped(int index, Texture texture, string path)
        {
            picPaths[index] = path;
            int other = 1 - index;
            if (picPaths[other] == null)
            {
                picPaths[other] = path;
                GetPicture(other).GetComponent<RawImage>().texture = texture;
            }
            if (PhotoEditorController.setStepInfo != null)
            {
                PhotoEditorController.setStepInfo(1);
            }
            answerBuild.enabled = true;
        }

        private ImageCrop GetPicture(int index)
        {
            return index == 0 ? upPicture : downPicture;
        }

        /// <summary>
        /// Builds the level from the two pictures and the marked differences (the same point on
        /// both), keeps it in the saved levels, and uploads it.
        /// </summary>
        public void Save()
        {
            LevelGen levelGen = new LevelGen();
            levelGen.SetPictures(picPaths[0], picPaths[1]);
            foreach (var answer in answerBuild.answers)
            {
                levelGen.AddItem(answer, answer);
            }
            levelGen.Save();
            Upload(levelGen);
        }

        /// <summary>
        /// The result dialog shows the new level's id, or the error with a retry that uploads
        /// again.
        /// </summary>
        private void Upload(LevelGen levelGen)
        {
            LoadingDialog.StartLoading();
            List<string> pictures = levelGen.GetPictures();
            ApiUploadLevel request = new ApiUploadLevel(gameObject, levelGen.GetUploadConfig());
            request.AddPics(pictures[0], pictures[1]);
            request.OnSuccess = data =>
            {
                LoadingDialog.EndLoading(false);
                string levelId = JSONNode.Parse(data)["data"]["levelId"];
                UploadResultDialog.ShowResult(levelId, null, () => Upload(levelGen));
            };
            request.OnError = error =>
            {
                LoadingDialog.EndLoading(false);
                UploadResultDialog.ShowResult(null, error, () => Upload(levelGen));
            };
            request.Request();
        }
    }
}
