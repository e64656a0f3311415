#!/usr/bin/env bash
# Lays out a sample game folder and CDN folder in the folder given, with the stand-in game code
# built in two versions: 1.0.0 bundled with the game, 2.0.0 on the CDN.
#   DIR/Game/Assets          the game's dataPath (StreamingAssets holds the bundled files)
#   DIR/fs2Res               the local folder, where downloads go
#   DIR/cdn                  the CDN root: share/client/fs2Res/res_path.txt, and the channel's
#                            resource root share/client/android1/fs2Res
set -euo pipefail
out=$(mkdir -p "$1" && cd "$1" && pwd)
here=$(cd "$(dirname "$0")" && pwd)
stage="$out/.stage"
rm -rf "$stage" "$out/Game" "$out/fs2Res" "$out/cdn"

for v in 1 2; do
  dotnet build "$here/Work/Work.csproj" -nologo -v q -p:SampleVersion=$v.0.0 -o "$stage/build$v" >/dev/null
done

# bundle ZIP NAME.EXT CONTENT-FILE: an asset bundle with one asset entry
bundle() {
  mkdir -p "$stage/entry" "$(dirname "$1")"
  cp "$3" "$stage/entry/$2"
  rm -f "$1"
  (cd "$stage/entry" && python3 -m zipfile -c "$1" "$2")
  rm -rf "$stage/entry"
}

cat > "$stage/autoupdate.atlas" <<'ATLAS'
progressBar_di4 1138 150
progressBar_bg4 1136 13 6 0 6 0
progressBar_fg4 1136 6 3 0 3 0
progressBar_tip4 146 45
win3bg 480 250 20 20 20 20
defaultBaseboard2 430 98 10 10 10 10
titleBg3 238 34
close_press 40 40
Button_defaultImage 85 45 12 12 12 12
Button_pressedImage 85 45 12 12 12 12
ATLAS
echo heiti > "$stage/heiti_font.font"

game="$out/Game/Assets/StreamingAssets"
mkdir -p "$game/fs2Res/configs" "$out/fs2Res"
echo -n "false local fengshen 1001" > "$game/sdkConfig.txt"
printf 'code version\ncode=1\n' > "$game/unPackageVersion.txt"
printf 'Level up with each chapter.\nTeam up for more experience.\nDaily events give materials.\n' > "$game/fs2Res/configs/firstLoading.data"
bundle "$game/fs2Res/message_protobuf.unity3d" message_protobuf.bytes "$stage/build1/message_protobuf.dll"
bundle "$game/fs2Res/work.unity3d" work.bytes "$stage/build1/work.dll"
bundle "$game/fs2Res/uiatlas/autoupdate.ab" autoupdate.atlas "$stage/autoupdate.atlas"
bundle "$game/fs2Res/uiatlas/heiti_font.ab" heiti_font.font "$stage/heiti_font.font"

cdn="$out/cdn/share/client"
res="$cdn/android1/fs2Res"
mkdir -p "$cdn/fs2Res" "$res/images/loading" "$res/images/win" "$res/uiatlas"
printf '1000,other\n1001,android1\n' > "$cdn/fs2Res/res_path.txt"
printf 'android version\nres=1\ncode=2\n' > "$res/version_android.txt"
bundle "$res/message_protobuf.unity3d" message_protobuf.bytes "$stage/build2/message_protobuf.dll"
bundle "$res/work.unity3d" work.bytes "$stage/build2/work.dll"
cp "$game/fs2Res/uiatlas/autoupdate.ab" "$res/uiatlas/"
# Blank placeholders for the pictures that the loading screen asks for.
for i in 1 2 3 4; do : > "$res/images/loading/loading$i.jpg"; done
: > "$res/images/win/blackImage.png"
rm -rf "$stage"
